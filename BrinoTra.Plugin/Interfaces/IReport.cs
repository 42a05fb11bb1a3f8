/*
 * Contracts a plugin uses to read a report. IReport exposes the report's settings and its
 * month-based aggregates, and its Traces array holds ITrace entries that answer energy and
 * sun-hour queries for one month under a given WindowedAccess.
 */
using BrinoTra.Plugin.Types;
using System.Collections.Generic;
using System;

namespace BrinoTra.Plugin.Interfaces
{
    public interface IReport
    {
        WindowedAccess WindowedAccess { get; }

        double IdealAzimuthAngle { get; }

        double IdealTiltAngle { get; }

        double AzimuthAngle { get; }

        CodedLocation CodedLocation { get; }

        DerateSettings DerateSettings { get; set; }

        SystemLosses SystemLosses { get; set; }
        
        double ElectricCost { get; set; }

        InverterCharacteristics InverterCharacteristics { get; set; }

        int LayoutDataPointCount { get; }

        PanelCharacteristics PanelCharacteristics { get; set; }

        ModuleType ModuleType { get; set; }

        int TraceCount { get; }

        /// <summary>
        /// Each element answers the ITrace energy and sun-hour queries declared below.
        /// </summary>
        ITrace [] Traces { get; }

        /// <summary>
        /// Obtain the total solar resource with the total solar resource for the year is 1.
        /// </summary>
        double TotalSolarResourceFraction { get; }

        string ReportType { get; }

        double TiltAngle { get; }

        bool UseMicroinverters { get; set; }

        bool UsePVOptimizers { get; set; }

        string PVOptimizerName { get; set; }

        void Update();

        double[] HourlyMeanAmbientDryBulbTemperature(Month month);

        double GetAggregateActualUnshadedSunHours(Month month);

        double GetAggregateActualShadedSunHours(Month month);

        List<string> GetAggregateColumnDataById(Guid id);
    }

   

    /// <summary>
    /// Every method takes a Month and a WindowedAccess; all but ActualUnshadedACEnergy and
    /// IdealACEnergy also take a ShadeMitigationType.
    /// </summary>
    public interface ITrace
    {
        double ActualACEnergy(Month month, ShadeMitigationType shadeMitigation, WindowedAccess windowedAccess);

        double ActualUnshadedACEnergy(Month month, WindowedAccess windowedAccess);

        double IdealACEnergy(Month month, WindowedAccess windowedAccess);

        double ActualShadedSunHours(Month month, ShadeMitigationType shadeMitigation, WindowedAccess windowedAccess);

        double ActualUnshadedSunHours(Month month, ShadeMitigationType shadeMitigation, WindowedAccess windowedAccess);

    }
}
