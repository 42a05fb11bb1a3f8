using System;

//// ReSharper Disable CheckNamespace
namespace BrinoTra.Plugin.Attributes
{
    /// <summary>
    /// This attribute identifies a plugin dll and carries its description.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class MELRIREXToolPlugInAttribute : Attribute
    {
        /// <summary>
        /// Set once by the constructor. There is no setter, so the description cannot change after
        /// the attribute is applied.
        /// </summary>
        private readonly string m_description;

        /// <summary>
        /// Initializes a new instance of the <see cref="MELRIREXToolPlugInAttribute"/> class.
        /// </summary>
        /// <param name="description">The description of this plugin.</param>
        public MELRIREXToolPlugInAttribute(string description)
        {
            // Only classes can carry this attribute, and each must supply a description. Null is
            // stored as given.
            m_description = description;
        }

        /// <summary>
        /// Gets the description.
        /// </summary>
        /// <value>
        /// The description.
        /// </value>
        public string Description
        {
            get
            {
                return m_description;
            }
        }
    }
}
