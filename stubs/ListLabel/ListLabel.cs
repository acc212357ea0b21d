// Stand-in for the combit List & Label 25 report engine (a native Windows renderer that can't be had):
// only the members the reporting add-in calls. Printing and exporting write the variables and field
// rows they are given, one line each, to a plain text file; the designer and mail dialogs are not
// rebuilt.
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;

namespace combit.ListLabel25
{
    public enum LlProject
    {
        Label = 1,
        List = 2,
        Card = 3,
    }

    [Flags]
    public enum LlPrintMode
    {
        Normal = 0,
        Export = 1,
        Preview = 2,
    }

    public enum LlBoxType
    {
        NormalMeter,
    }

    public enum LlExtensionType
    {
        Export,
    }

    public enum LlUnits
    {
        SysDefault,
    }

    public static class LlConst
    {
        public const int LL_WRN_REPEAT_DATA = -998;
    }

    public class LL_User_Aborted_Exception : Exception
    {
        public LL_User_Aborted_Exception(string message) : base(message)
        {
        }
    }

    public class DefineElementsEventArgs : EventArgs
    {
    }

    public delegate void DefineVariablesHandler(object sender, DefineElementsEventArgs e);

    public delegate void DefineFieldsHandler(object sender, DefineElementsEventArgs e);

    /// <summary>Named values handed to the engine; a name added again takes the new value.</summary>
    public class ElementCollection
    {
        private readonly List<KeyValuePair<string, object>> elements = new List<KeyValuePair<string, object>>();

        public void Add(string name, object value)
        {
            elements.RemoveAll(element => element.Key == name);
            elements.Add(new KeyValuePair<string, object>(name, value));
        }

        public void AddFromDataRow(DataRow dataRow)
        {
            AddFromDataRow(dataRow, string.Empty);
        }

        public void AddFromDataRow(DataRow dataRow, string prefix)
        {
            foreach (DataColumn column in dataRow.Table.Columns)
            {
                Add(prefix + column.ColumnName, dataRow[column]);
            }
        }

        /// <summary>The elements as "name=value" separated by tabs.</summary>
        public override string ToString()
        {
            return string.Join("\t", elements.Select(element => element.Key + "=" + Convert.ToString(element.Value, System.Globalization.CultureInfo.InvariantCulture)));
        }
    }

    public class ListLabel : IDisposable
    {
        public ListLabel()
        {
            Variables = new ElementCollection();
            Fields = new ElementCollection();
            Core = new LlCore(this);
        }

        public event DefineVariablesHandler DefineVariables;
        public event DefineFieldsHandler DefineFields;

        public bool AutoShowPrintOptions { get; set; }
        public bool AutoShowSelectFile { get; set; }
        public object PreviewControl { get; set; }
        public LlUnits Unit { get; set; }
        public string LicensingInfo { get; set; }
        public bool IncrementalPreview { get; set; }
        public ElementCollection Variables { get; private set; }
        public ElementCollection Fields { get; private set; }
        public LlCore Core { get; private set; }

        /// <summary>The designer is not rebuilt: the stand-in only asks for the elements, as the designer would.</summary>
        public void Design(LlProject project, string fileName)
        {
            DefineVariables?.Invoke(this, new DefineElementsEventArgs());
            DefineFields?.Invoke(this, new DefineElementsEventArgs());
        }

        public void Dispose()
        {
            Core.LlPrintEnd();
        }
    }

    /// <summary>The print job: writes the variables at each page start and the fields of each line.</summary>
    public class LlCore
    {
        private readonly ListLabel listLabel;
        private readonly Dictionary<string, string> exportParameters = new Dictionary<string, string>();
        private StreamWriter writer;

        internal LlCore(ListLabel listLabel)
        {
            this.listLabel = listLabel;
        }

        /// <summary>The file the current or last job writes.</summary>
        public string OutputFile { get; private set; }

        public void LlXSetParameter(LlExtensionType extensionType, string exportFormat, string key, string value)
        {
            exportParameters[key] = value;
        }

        public void LlPrintWithBoxStart(LlProject project, string projectFile, LlPrintMode printMode, LlBoxType boxType, IntPtr parentWindow, string title)
        {
            LlPrintStart(project, projectFile, printMode);
        }

        /// <summary>No dialog: the job keeps its options.</summary>
        public void LlPrintOptionsDialog(IntPtr parentWindow, string text)
        {
        }

        /// <summary>Starts a job; with Export.Path/Export.File set it writes there, else beside the project file (.txt).</summary>
        public void LlPrintStart(LlProject project, string projectFile, LlPrintMode printMode)
        {
            LlPrintEnd();
            string path, file;
            OutputFile = exportParameters.TryGetValue("Export.Path", out path) && exportParameters.TryGetValue("Export.File", out file)
                ? Path.Combine(path, file)
                : projectFile + ".txt";
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(OutputFile)));
            writer = new StreamWriter(OutputFile, false);
            writer.WriteLine("# " + project + " " + Path.GetFileName(projectFile));
        }

        /// <summary>Starts a page: writes the variables.</summary>
        public int LlPrint()
        {
            Writer.WriteLine("VARIABLES\t" + listLabel.Variables);
            return 0;
        }

        /// <summary>Writes the fields of one line; the plain file never runs out of page.</summary>
        public int LlPrintFields()
        {
            Writer.WriteLine("FIELDS\t" + listLabel.Fields);
            return 0;
        }

        public int LlPrintFieldsEnd()
        {
            return 0;
        }

        public void LlPrintResetProjectState()
        {
            Writer.WriteLine("# reset");
        }

        public void LlPrintEnd()
        {
            if (writer != null)
            {
                writer.Dispose();
                writer = null;
            }
        }

        private StreamWriter Writer
        {
            get
            {
                if (writer == null)
                {
                    throw new InvalidOperationException("No print job started.");
                }
                return writer;
            }
        }
    }

    /// <summary>A finished job's file; converting copies its plain text.</summary>
    public class PreviewFile : IDisposable
    {
        private readonly string fileName;

        public PreviewFile(string fileName, bool readOnly)
        {
            if (!File.Exists(fileName))
            {
                throw new FileNotFoundException("Preview file not found.", fileName);
            }
            this.fileName = fileName;
        }

        public void ConvertTo(string destinationFileName)
        {
            File.Copy(fileName, destinationFileName, true);
        }

        public void Close()
        {
        }

        public void Dispose()
        {
        }
    }

    /// <summary>A mail job. There is no mail system here: Send writes the mail to a file in the temp folder's Mail folder.</summary>
    public class MailJob : IDisposable
    {
        public MailJob()
        {
            AttachmentList = new List<string>();
        }

        public List<string> AttachmentList { get; private set; }
        public string From { get; set; }
        public string To { get; set; }
        public string Subject { get; set; }
        public string Body { get; set; }
        public string Provider { get; set; }
        public bool ShowDialog { get; set; }

        public void Send()
        {
            if (string.IsNullOrEmpty(To))
            {
                throw new InvalidOperationException("The mail has no receiver.");
            }
            var folder = Path.Combine(Path.GetTempPath(), "Mail");
            Directory.CreateDirectory(folder);
            var lines = new List<string> { "From: " + From, "To: " + To, "Subject: " + Subject };
            lines.AddRange(AttachmentList.Select(attachment => "Attachment: " + attachment));
            lines.Add(string.Empty);
            lines.Add(Body);
            File.WriteAllLines(Path.Combine(folder, Guid.NewGuid().ToString("N") + ".eml"), lines);
        }

        public void Dispose()
        {
        }
    }
}
