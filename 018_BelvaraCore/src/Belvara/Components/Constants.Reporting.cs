namespace Belvara.Components
{
    public static partial class Constants
    {
        /// <summary>ID of the main chart of accounts.</summary>
        public const int HauptKontenplanID = 1;

        /// <summary>Range of the IDs of stored budgets.</summary>
        public const int MinimumBudgetID = 1;
        public const int MaximumBudgetID = 9999;

        /// <summary>IDs from here on stand for budget formulas, which the program computes instead of reading a stored budget.</summary>
        public const int MinimaleBudgetFormelIdInnerhalbUILogik = 100000;
    }
}
