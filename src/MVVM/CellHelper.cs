using System;
using System.Windows;
using System.Windows.Controls;
using Xceed.Wpf.DataGrid;

namespace GaldeDex.MVVM {
    /// <summary>
    /// Class containing attached properties for the Cell.
    /// </summary>
    public class CellHelper: DependencyObject {
        #region HorizontalContentAlignment

        /// <summary>
        /// Identified the HorizontalContentAlignment attached property.
        /// </summary>
        public static readonly DependencyProperty HorizontalContentAlignmentProperty = DependencyProperty.Register( "HorizontalContentAlignment", typeof(HorizontalAlignment), typeof(CellHelper), new FrameworkPropertyMetadata(HorizontalAlignment.Left) );

        /// <summary>
        /// Gets the HorizontalContentAlignment property. This dependency property indicates the horizontal alignment of the cell content.
        /// </summary>
        public static HorizontalAlignment GetHorizontalContentAlignment( DependencyObject d ) {
            try {
                // Returns Left when no value has been set on d, because that is the registered
                // default. The cast always succeeds because the property is typed
                // HorizontalAlignment. A null d throws.
                return ( HorizontalAlignment )d.GetValue( HorizontalContentAlignmentProperty ); 
            }
            catch (Exception) {
                throw;
            }
        }

        /// <summary>
        /// Sets the HorizontalContentAlignment property. This dependency property indicates the horizontal alignment of the cell content.
        /// </summary>
        public static void SetHorizontalContentAlignment( DependencyObject d, HorizontalAlignment value ) {
            try {
                // The value is stored on d only. It is not inherited, so each cell or element that
                // needs it must have it set directly.
                d.SetValue( HorizontalContentAlignmentProperty, value ); 
            }
            catch (Exception) {
                throw;
            }
        }

        #endregion //HorizontalContentAlignment
    }
}
