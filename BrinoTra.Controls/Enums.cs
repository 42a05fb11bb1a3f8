using System;

namespace BrinoTra.Controls
{
    /// <summary>
    /// Holds given Editing-Options that can be used on a Diagram like Adding, Deleting, Selecting and Moving Datapoints.
    /// Information: The Control can only Add and Delete Diagram-Reference and Diagram-Datapoints. Overall points remain immutable.
    /// </summary>
    [Flags]
    public enum PanelEditingOptions
    {
        None = 0,
        CanSelect = 1,
        /// <summary>
        /// Flag values share bit 1, so CanAdd, CanDelete and CanMove each include CanSelect; All is
        /// every bit.
        /// </summary>
        CanAdd = 3,
        CanDelete = 5,
        CanMove = 9,
        All = 15,
        /// <summary>
        /// Display requests of the report editor's layout page; they grant no editing right and
        /// this control draws nothing for them.
        /// </summary>
        SetMajorAxis = 16,
        AngleMeasure = 32,
        GridLines = 64
    }

    /// <summary>
    /// Defines different Options for the referencePoint-Control
    /// </summary>
    public enum ReferencePointOptions
    {
        /// <summary>
        /// Enabled, disabled, or hidden entirely.
        /// </summary>
        Enabled,
        Disabled,
        Invisible,
        /// <summary>
        /// Only the compass point can be dragged; the level stays where it is.
        /// </summary>
        CompassMoveable
    }

    /// <summary>
    /// Defines different Modes for adding new points. Those differ from PanelEdititingOptions, which controls permissions.
    /// </summary>
    public enum DataPointMode
    {
        /// <summary>
        /// This will add new points at the end, or if original does not have any, the top.
        /// </summary>
        Add,
        /// <summary>
        /// This will insert points anywhere, depending on the x value it will be inserted.
        /// </summary>
        Insert
    }

    /// <summary>
    /// The type of point clicked, if any
    /// </summary>
    public enum PointType
    {
        /// <summary>
        /// None means the click hit neither a reference point nor a data point.
        /// </summary>
        None,
        ReferencePoint,
        DataPoint
    }
}
