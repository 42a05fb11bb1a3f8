using System;

namespace ThermalTool
{
    /// <summary>
    /// The fuel of the backup water heater that solar hot water displaces. The values run 0, 1, 2…
    /// in declared order because the energy source combo index is cast to this type; report files
    /// store the names.
    /// </summary>
    [Serializable]
    public enum EnergySourceEnum
    {
        Electricity,
        NaturalGas,
        Propane,
        FuelOil,
        Kerosene,
        Wood
    }
}
