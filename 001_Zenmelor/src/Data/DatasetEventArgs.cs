using System;

namespace Zenmelor.Data
{
    /// <summary>
    /// Provides <see cref="Dataset"/> for canal to event handlers.
    /// </summary>
    /// <seealso cref="EventArgs"/>
    public class DatasetEventArgs : EventArgs
    {
        #region Attributes

        /// <summary>
        /// Readonly, so every handler receiving these args sees the same dataset.
        /// </summary>
        private readonly Dataset dataset;

        #endregion

        #region Properties

        /// <summary>
        /// Gets corresponding <see cref="Dataset"/>.
        /// </summary>
        public Dataset Dataset
        {
            get
            {
                return dataset;
            }
        }

        #endregion

        #region Construction / Destruction

        /// <summary>
        /// Initializes a new instance of <see cref="DatasetEventArgs"/> class.
        /// </summary>
        /// <param name="dataset">The <see cref="Dataset"/>.</param>
        public DatasetEventArgs(Dataset dataset)
        {
            // Stored as given with no null check, so the property can return null.
            this.dataset = dataset;
        }

        #endregion
    }
}
