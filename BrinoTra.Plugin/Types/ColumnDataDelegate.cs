/*
 * Delegates plugins supply for report columns: a value per month and trace, and the header text.
 */
using BrinoTra.Plugin.Interfaces;

namespace BrinoTra.Plugin.Types
{
    public delegate ColumnValueData ColumnDataDelegate(Month month, ITrace image, ShadeMitigationType shadeMitigation, WindowedAccess windowedAccess);

    public delegate string[] ColumnHeaderDelegate();
}
