using System;
using System.Collections.Generic;
using System.Linq;
using BrinoTra.Plugin.Interfaces;
using BrinoTra.Plugin.Types;

namespace ThermalTool
{
    /// <summary>
    /// Monthly solar water heating performance by the f-chart method (Beckman, Klein and Duffie):
    /// the solar fraction f of each month's hot water load follows from the dimensionless groups
    ///   X = Ac FR'UL (Tref - Ta) dt / L   and   Y = Ac FR'(tau alpha)n [(tau alpha)/(tau alpha)n] HT N / L
    /// through f = 1.029Y - 0.065X - 0.245Y² + 0.0018X² + 0.0215Y³, with X corrected for storage size
    /// and for the mains and hot water temperatures. HT, the monthly average daily radiation on the
    /// collector, comes from the trace's shaded sun hours, so shading lowers f.
    /// Results are kept per trace, month, mitigation and window until Reset.
    /// </summary>
    public static class FChartCalculation
    {
        /// <summary>Reference temperature of X, °C.</summary>
        private const double ReferenceTemperature = 100.0;

        /// <summary>Monthly mean (tau alpha)/(tau alpha)n of a one-cover collector.</summary>
        private const double IncidenceAngleModifier = 0.96;

        /// <summary>Storage of the correlation, liters per square meter of collector; the storage
        /// correction holds from half to four times this.</summary>
        private const double StandardStorage = 75.0;

        private const double WaterHeatCapacity = 4190.0;      // J/(kg °C), 1 kg per liter
        private const double JoulesPerKWh = 3600000.0;
        private const double SecondsPerDay = 86400.0;

        /// <summary>Collector loop flow (kg/s per m²) and heat exchanger effectiveness of an
        /// antifreeze (indirect) system.</summary>
        private const double CollectorFlowRate = 0.015;
        private const double HeatExchangerEffectiveness = 0.7;

        private static readonly int[] DaysInMonth = { 31, 28, 31, 30, 31, 30, 31, 31, 30, 31, 30, 31 };

        /// <summary>Solar fraction and load (J) by trace, month, mitigation and window.</summary>
        private static readonly Dictionary<Tuple<ITrace, Month, ShadeMitigationType, string>, double[]> Results =
            new Dictionary<Tuple<ITrace, Month, ShadeMitigationType, string>, double[]>();

        /// <summary>
        /// Solar energy delivered to the hot water in the month, joules.
        /// </summary>
        public static double FProduction(Month month, ITrace trace, ShadeMitigationType shadeMitigation, WindowedAccess windowedAccess)
        {
            double[] result = GetResult(month, trace, shadeMitigation, windowedAccess);
            return result[0] * result[1];
        }

        /// <summary>
        /// Yearly solar energy delivered, joules: the months of the window summed, averaged over
        /// the report's traces.
        /// </summary>
        public static double FProductionTotal(ShadeMitigationType shadeMitigation, WindowedAccess windowedAccess)
        {
            ITrace[] traces = ThermalTool.Host.CurrentReport.Traces;
            if (traces == null || traces.Length == 0)
            {
                return 0.0;
            }

            double total = 0.0;
            foreach (ITrace trace in traces)
            {
                foreach (Month month in windowedAccess.MonthRange())
                {
                    total += FProduction(month, trace, shadeMitigation, windowedAccess);
                }
            }
            return total / traces.Length;
        }

        /// <summary>
        /// Solar fraction of the month as the numerator: the column's "n3" format makes the host
        /// show the numerator alone.
        /// </summary>
        public static ColumnValueData Fraction(Month month, ITrace trace, ShadeMitigationType shadeMitigation, WindowedAccess windowedAccess)
        {
            double[] result = GetResult(month, trace, shadeMitigation, windowedAccess);
            if (result[1] <= 0.0)
            {
                return new ColumnValueData(ColumnValueDataType.percentValue, 0.0, 1.0);
            }
            return new ColumnValueData(ColumnValueDataType.percentValue, result[0], 1.0);
        }

        /// <summary>
        /// Monthly hot water heating load, joules: daily use heated from mains to tank temperature.
        /// </summary>
        public static double Load(Month month)
        {
            ThermalToolData data = ThermalTool.ToolData;
            int m = (int)month;
            double load = data.HotWaterLoadMetric[m] * DaysInMonth[m] * WaterHeatCapacity *
                          (data.TankTemperatureCelsius - data.WaterSupplyTemperatureCelsius[m]);
            return Math.Max(load, 0.0);
        }

        /// <summary>
        /// Recalculates every month of every trace of the current report from the present tool data.
        /// </summary>
        public static void CalculateFChartValues(ShadeMitigationType shadeMitigation, WindowedAccess windowedAccess)
        {
            Reset();
            foreach (ITrace trace in ThermalTool.Host.CurrentReport.Traces)
            {
                for (int m = 0; m < 12; m++)
                {
                    GetResult((Month)m, trace, shadeMitigation, windowedAccess);
                }
            }
        }

        public static void Reset()
        {
            lock (Results)
            {
                Results.Clear();
            }
        }

        private static double[] GetResult(Month month, ITrace trace, ShadeMitigationType shadeMitigation, WindowedAccess windowedAccess)
        {
            var key = Tuple.Create(trace, month, shadeMitigation,
                                   windowedAccess.StartMonth + "-" + windowedAccess.EndMonth + "/" +
                                   windowedAccess.StartHour + "-" + windowedAccess.EndHour);
            double[] result;
            lock (Results)
            {
                if (Results.TryGetValue(key, out result))
                {
                    return result;
                }
            }

            result = Calculate(month, trace, shadeMitigation, windowedAccess);
            lock (Results)
            {
                Results[key] = result;
            }
            return result;
        }

        /// <summary>
        /// Returns { f, L } for the month.
        /// </summary>
        private static double[] Calculate(Month month, ITrace trace, ShadeMitigationType shadeMitigation, WindowedAccess windowedAccess)
        {
            ThermalToolData data = ThermalTool.ToolData;
            int m = (int)month;
            double load = Load(month);
            double area = data.CollectorSquareMeters * data.CollectorCount;
            if (load <= 0.0 || area <= 0.0)
            {
                return new[] { 0.0, load };
            }

            double ambient = AverageAmbientTemperature(month);
            double tankTemperature = data.TankTemperatureCelsius;
            double mainsTemperature = data.WaterSupplyTemperatureCelsius[m];
            double lossCoefficient = -data.EfficiencyCurveSlopeMetric;                 // FRUL
            double exchanger = HeatExchangerFactor(data.PropyleneGlycolMixture, lossCoefficient);

            // Monthly average daily radiation on the collector, J/m²: sun hours are kWh/m² a day.
            double radiation = trace.ActualShadedSunHours(month, shadeMitigation, windowedAccess) * JoulesPerKWh;
            double days = DaysInMonth[m];

            double x = area * exchanger * lossCoefficient * (ReferenceTemperature - ambient) * days * SecondsPerDay / load;
            x *= StorageCorrection(data, area);
            x *= (11.6 + 1.18 * tankTemperature + 3.86 * mainsTemperature - 2.32 * ambient) / (ReferenceTemperature - ambient);
            double y = area * exchanger * data.EfficiencyCurveIntercept * IncidenceAngleModifier * radiation * days / load;

            // The correlation was fitted for 0 <= X <= 18 and 0 <= Y <= 3.
            x = Math.Max(0.0, Math.Min(x, 18.0));
            y = Math.Max(0.0, Math.Min(y, 3.0));
            double f = 1.029 * y - 0.065 * x - 0.245 * y * y + 0.0018 * x * x + 0.0215 * y * y * y;
            return new[] { Math.Max(0.0, Math.Min(f, 1.0)), load };
        }

        /// <summary>
        /// Storage correction of X: (M / 75)^-0.25 with M in liters per m² of collector, limited to
        /// the range the correction was fitted for.
        /// </summary>
        private static double StorageCorrection(ThermalToolData data, double area)
        {
            double storage = (data.MainTankVolumeLiters + data.SecondTankVolumeLiters) / area;
            storage = Math.Max(StandardStorage / 2.0, Math.Min(storage, StandardStorage * 4.0));
            return Math.Pow(storage / StandardStorage, -0.25);
        }

        /// <summary>
        /// FR'/FR of a glycol loop with a heat exchanger; a water system heats the tank water directly.
        /// </summary>
        private static double HeatExchangerFactor(byte glycolPercent, double lossCoefficient)
        {
            if (glycolPercent == 0)
            {
                return 1.0;
            }
            // Heat capacity of the mixture falls from 4190 (water) to about 3590 J/(kg °C) at 50%.
            double capacityRate = CollectorFlowRate * (WaterHeatCapacity - 12.0 * glycolPercent);
            return 1.0 / (1.0 + lossCoefficient / capacityRate * (1.0 / HeatExchangerEffectiveness - 1.0));
        }

        private static double AverageAmbientTemperature(Month month)
        {
            double[] hourly = ThermalTool.Host.CurrentReport.HourlyMeanAmbientDryBulbTemperature(month);
            return (hourly == null || hourly.Length == 0) ? 0.0 : hourly.Average();
        }
    }
}
