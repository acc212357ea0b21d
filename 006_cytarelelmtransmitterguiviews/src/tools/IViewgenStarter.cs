/*
 * Lists report and tool plugins by name and declares a starter that takes a path and a plugin name
 * and returns a string.
 */
namespace cytarel.elm.transmitter.gui.views.tools
{
    /// <summary>
    /// Members get implicit values counting up from zero in declaration order, so inserting one
    /// renumbers every member after it.
    /// </summary>
    public enum ViewgenPluginName
    {
        Anonymizer,
        AhvReport,
        AhvFreeReport,
        FakReport,
        FakDetailedReport,
        KtgReport,
        StatisticReport,
        DocInfoReport,
        QstResultReport,
        PlausibilityReport,
        TaxAccountingReport,
        TxbReport,
        Barcode,
        UvgReport,
        UvgzReport,
        Validator,
        AhvProofOfInsuranceReport,
        QstReport,
        ORDReport,
    }


    public interface IViewgenStarter
    {
        string GenerateReport(string path, ViewgenPluginName pluginName);
    }
}
