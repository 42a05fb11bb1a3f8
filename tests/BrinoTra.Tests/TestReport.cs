/*
 * Supplies report and trace objects with fixed values that are easy to compute, so plug-in code
 * can run against them. The report's aggregate sun-hour methods sum over Traces. Each TestTrace
 * returns a constant per month scaled by its ShadedFraction, so expected totals can be worked out
 * by hand. Update only counts its calls, and column data comes from a dictionary that a test
 * fills.
 */
using System;
using System.Collections.Generic;
using BrinoTra.Plugin.Interfaces;
using BrinoTra.Plugin.Types;

namespace BrinoTra.Tests
{
    /// <summary>Test helper: a report as plug-ins see it, until the host's own report is in the build.</summary>
    public class TestReport : IReport
    {
        public WindowedAccess WindowedAccess { get; set; }
        public double IdealAzimuthAngle { get; set; } = 180;
        public double IdealTiltAngle { get; set; } = 30;
        public double AzimuthAngle { get; set; } = 180;
        public CodedLocation CodedLocation { get; set; }
        public DerateSettings DerateSettings { get; set; }
        public SystemLosses SystemLosses { get; set; }
        public double ElectricCost { get; set; } = 0.15;
        public InverterCharacteristics InverterCharacteristics { get; set; }
        public int LayoutDataPointCount { get; set; }
        public PanelCharacteristics PanelCharacteristics { get; set; }
        public ModuleType ModuleType { get; set; }
        /// <summary>
        /// Derived from Traces, so it stays in step when a test assigns a new array; Traces starts
        /// empty rather than null, so the sums below give 0 by default.
        /// </summary>
        public int TraceCount { get { return Traces.Length; } }
        public ITrace[] Traces { get; set; } = new ITrace[0];
        public double TotalSolarResourceFraction { get; set; } = 0.8;
        public string ReportType { get; set; } = "PV";
        public double TiltAngle { get; set; } = 30;
        public bool UseMicroinverters { get; set; }
        public bool UsePVOptimizers { get; set; }
        public string PVOptimizerName { get; set; }
        public int UpdateCount;
        public void Update() { UpdateCount++; }
        /// <summary>
        /// Every one of the 24 hours gets the value 15, whatever the month.
        /// </summary>
        public double[] HourlyMeanAmbientDryBulbTemperature(Month month) { var t = new double[24]; for (int h = 0; h < 24; h++) t[h] = 15; return t; }
        /// <summary>
        /// Shade mitigation is fixed to None and the report's WindowedAccess is passed to each
        /// trace; two TestTraces at their defaults give 300 + 300 = 600.
        /// </summary>
        public double GetAggregateActualUnshadedSunHours(Month month) { double s = 0; foreach (var t in Traces) s += t.ActualUnshadedSunHours(month, ShadeMitigationType.None, WindowedAccess); return s; }
        /// <summary>
        /// With ShadedFraction 0.25 on one trace and 0 on another, this gives 300 * 0.75 + 300 =
        /// 525.
        /// </summary>
        public double GetAggregateActualShadedSunHours(Month month) { double s = 0; foreach (var t in Traces) s += t.ActualShadedSunHours(month, ShadeMitigationType.None, WindowedAccess); return s; }
        public Dictionary<Guid, List<string>> ColumnData = new Dictionary<Guid, List<string>>();
        /// <summary>
        /// Returns null, not an empty list, for an id that no test has added to ColumnData.
        /// </summary>
        public List<string> GetAggregateColumnDataById(Guid id) { List<string> l; return ColumnData.TryGetValue(id, out l) ? l : null; }
    }

    /// <summary>Test helper: one traced point with a fixed fraction of its sun hours shaded.</summary>
    public class TestTrace : ITrace
    {
        public double UnshadedSunHoursPerMonth = 300;
        public double ShadedFraction;
        public double UnshadedACEnergyPerMonth = 400;
        /// <summary>
        /// Month, mitigation and access are ignored; ShadedFraction 0.25 gives 400 * 0.75 = 300.
        /// </summary>
        public double ActualACEnergy(Month month, ShadeMitigationType shadeMitigation, WindowedAccess windowedAccess) { return UnshadedACEnergyPerMonth * (1 - ShadedFraction); }
        public double ActualUnshadedACEnergy(Month month, WindowedAccess windowedAccess) { return UnshadedACEnergyPerMonth; }
        /// <summary>
        /// Always 10% above the unshaded energy, so 440 with the default 400.
        /// </summary>
        public double IdealACEnergy(Month month, WindowedAccess windowedAccess) { return UnshadedACEnergyPerMonth * 1.1; }
        public double ActualShadedSunHours(Month month, ShadeMitigationType shadeMitigation, WindowedAccess windowedAccess) { return UnshadedSunHoursPerMonth * (1 - ShadedFraction); }
        public double ActualUnshadedSunHours(Month month, ShadeMitigationType shadeMitigation, WindowedAccess windowedAccess) { return UnshadedSunHoursPerMonth; }
    }
}
