/*
 * Keeps a process-wide registry of column calculations, filled by the static constructor with a
 * fixed set and extendable at runtime. Each registered calculation sits in an ordered list and in
 * lookups by id and by title. All except PluginCalculation instances are also indexed by concrete
 * type, so several plugin calculations can share one type. Adding and removing also update the
 * month-report column lists in UserConfiguration. The month calculation stays outside the
 * registry, and lookups and ordering handle it separately.
 */
using System;
using System.Collections.Generic;

namespace BrinoTra.Types.ColumnCalculations
{
    /// <summary>
    /// Manager for all column calculations
    /// </summary>
    public static class CalculationManager
    {
        /// <summary>
        /// Registration order; OrderColumns sorts by positions in this list.
        /// </summary>
        private static readonly List<BaseCalculation> calculations = new List<BaseCalculation>();
        /// <summary>
        /// The built-in calculations added by the static constructor; nothing in the shown code
        /// changes it afterwards.
        /// </summary>
        private static readonly List<BaseCalculation> defaultCalculations = new List<BaseCalculation>();
        /// <summary>
        /// One instance per concrete type, with PluginCalculation instances left out, so
        /// GetCalculation&lt;T&gt; cannot return a plugin calculation.
        /// </summary>
        private static readonly Dictionary<Type, BaseCalculation> calculationsByType = new Dictionary<Type, BaseCalculation>(); 
        private static readonly Dictionary<Guid, BaseCalculation> calculationsById = new Dictionary<Guid, BaseCalculation>();
        private static readonly Dictionary<string, BaseCalculation> calculationsByName = new Dictionary<string, BaseCalculation>();

        /// <summary>
        /// Never placed in any list or lookup; name and id lookups check it first.
        /// </summary>
        public static readonly BaseCalculation MonthCalc;

        static CalculationManager()
        {
            MonthCalc = new MonthCalculation();
            BaseCalculation uop = new IdealUnobstructedPercentCalculation();
            BaseCalculation usr = new IdealUnshadedSolarRadiationCalculation();
            BaseCalculation asr = new ActualShadedSolarRadiationCalculation();
            BaseCalculation usrA = new ActualUnshadedSolarRadiationCalculation();
            BaseCalculation decid = new DeciduousCalculation();
            BaseCalculation svua = new ActualVsUnshadedPercentageCalculation();
            BaseCalculation uua = new ActualVsIdealPercentageCalculation();
            BaseCalculation sivi = new ShadedIdealVsUnshadedIdealPercentageCalculation();
            
            // This call order fixes the default column order, so usrA comes before asr even though
            // asr was created first.
            InitializeColumn(uop);
            InitializeColumn(usr);
            InitializeColumn(usrA);
            InitializeColumn(asr);
            InitializeColumn(decid);
            InitializeColumn(svua);
            InitializeColumn(uua);
            InitializeColumn(sivi);
        }

        /// <summary>
        /// The calculation goes into the built-in list whatever AddCalculation returns.
        /// </summary>
        private static void InitializeColumn(BaseCalculation calculation)
        {
            AddCalculation(calculation);
            defaultCalculations.Add(calculation);
        }

        public static void RemoveCalculation(BaseCalculation calculation)
        {
            try
            {
                // The id and title entries are removed whether or not the calculation is
                // registered, and calculationsByType is left unchanged, so GetCalculation<T> can
                // still return a removed non-plugin calculation.
                calculationsById.Remove(calculation.Id);
                calculationsByName.Remove(calculation.Title);
                if (calculations.Remove(calculation))
                {
                    // Configuration is only rewritten when the calculation was in the list, and
                    // the list is assigned back so the setter sees the change.
                    List<string> newList = UserConfiguration.GetSingleton().DefaultMonthReportColumns;
                    newList.Remove(calculation.Id.ToString());
                    UserConfiguration.GetSingleton().DefaultMonthReportColumns = newList;
                }
            }
            catch (Exception e)
            {
                // Logged, then rethrown unchanged so callers still see the failure.
                Logger.LogException("[CalculationManager::RemoveCalculation]", e);
                throw;
            } 
        }

        /// <summary>
        /// Returns false without changing anything when the id or title is taken, or, for
        /// non-plugin calculations, the type is. Returns true once every lookup and the list hold
        /// the calculation.
        /// </summary>
        private static bool AddCalculation(BaseCalculation calculation)
        {
            try
            {
                // Duplicates are checked before any lookup is changed, so a rejected add leaves no
                // entry behind.
                if (calculationsById.ContainsKey(calculation.Id) || calculationsByName.ContainsKey(calculation.Title)
                    || (calculation.GetType() != typeof(PluginCalculation) && calculationsByType.ContainsKey(calculation.GetType())))
                {
                    return false;
                }
                calculationsById.Add(calculation.Id, calculation);
                calculationsByName.Add(calculation.Title, calculation);

                if (calculation.GetType() != typeof(PluginCalculation))
                {
                    calculationsByType.Add(calculation.GetType(), calculation);
                }

                calculations.Add(calculation);
            }
            catch (Exception e)
            {
                // Only an exception of exactly type ArgumentException becomes false; a null Title
                // makes ContainsKey throw ArgumentNullException, a subclass, which is rethrown.
                if (e.GetType() == typeof(ArgumentException))
                {
                    return false;
                }
                throw;
            }

            return true;
        }

        /// <summary>
        /// Only a newly registered calculation can be enabled; a rejected duplicate leaves
        /// configuration untouched.
        /// </summary>
        public static void AddCalculationAndEnable(BaseCalculation calculation)
        {
            if (AddCalculation(calculation))
            {
                // The list is changed and assigned back so that the DefaultMonthReportColumns
                // setter records it.
                List<string> previouslySelected = UserConfiguration.GetSingleton().DefaultMonthReportColumns;

                List<string> disabled = UserConfiguration.GetSingleton().DisabledMonthReportColumns;

                // Only add enable column if it was not intentionally disabled in the past
                if (!disabled.Contains(calculation.Id.ToString()))
                {                
                    // don't add a second time
                    if (!previouslySelected.Contains(calculation.Id.ToString()))
                    {
                        previouslySelected.Add(calculation.Id.ToString());
                        UserConfiguration.GetSingleton().DefaultMonthReportColumns = previouslySelected;
                    }
                }
            }
        }

        /// <summary>
        /// Matching uses the dictionary's default, case-sensitive string comparison; returns null
        /// when no title matches.
        /// </summary>
        public static BaseCalculation GetCalculationByName(string name)
        {
            if (MonthCalc.Title == name)
            {
                return MonthCalc;
            }

            BaseCalculation baseCalculation;
            return calculationsByName.TryGetValue(name, out baseCalculation) ? baseCalculation : null;
        }

        public static BaseCalculation GetCalculationById(Guid id)
        {
            if (MonthCalc.Id == id)
            {
                return MonthCalc;
            }

            BaseCalculation baseCalculation;
            return calculationsById.TryGetValue(id, out baseCalculation) ? baseCalculation : null;
        }

        /// <summary>
        /// Generic method for getting a calculation by type without the need for assertion
        /// </summary>
        /// <typeparam name="T">The class of the calculation you want to retrieve</typeparam>
        /// <returns>The registered calculation of the given type</returns>
        public static T GetCalculation<T>() where T : BaseCalculation
        {
            // Throws KeyNotFoundException unless a calculation of exactly type T is registered;
            // MonthCalc is never found this way.
            return calculationsByType[typeof(T)] as T;
        }

        /// <summary>
        /// Method to take in a list of columns and sort them based on their original
        /// sorting order.
        /// </summary>
        /// <param name="columnsIn">The list of columns to sort</param>
        /// <returns>List of columns in proper order</returns>
        public static List<BaseCalculation> OrderColumns(List<BaseCalculation> columnsIn)
        {
            // Items not in the registry, MonthCalc among them, get no index and are dropped.
            List<int> columnsIndexOut = new List<int>();

            // Pull the index for each of the items out of the unsorted list
            foreach (BaseCalculation calc in columnsIn)
            {
                int index = calculations.IndexOf(calc);
                if (index != -1)
                {
                    columnsIndexOut.Add(index);
                }
            }

            // Sort the list
            columnsIndexOut.Sort();

            // Put the index's back into columns form
            List<BaseCalculation> columnsOut = new List<BaseCalculation>{MonthCalc};
            // MonthCalc always leads, so input [svua, uop] yields [MonthCalc, uop, svua]; an item
            // given twice appears twice.
            foreach (int index in columnsIndexOut)
            {
                columnsOut.Add(calculations[index]);
            }

            return columnsOut;
        }

        /// <summary>
        /// List of all calculations
        /// </summary>
        public static List<BaseCalculation> Calculations
        {
            // Returns a copy, so callers can change it without affecting the registry.
            get { return new List<BaseCalculation>(calculations); }
        }

        public static List<BaseCalculation> DefaultCalculations
        {
            get { return new List<BaseCalculation>(defaultCalculations); }
        }
    }
}
