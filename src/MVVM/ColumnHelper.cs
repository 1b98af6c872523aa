using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using Xceed.Wpf.DataGrid;

namespace GaldeDex.MVVM {
    /// <summary>
    /// Class containing attached properties for the Column.
    /// </summary>
    public class ColumnHelper : DependencyObject {
        #region Background

        /// <summary>
        /// Identified the Background attached property.
        /// </summary>
        public static readonly DependencyProperty BackgroundProperty =
            Panel.BackgroundProperty.AddOwner(
            typeof(ColumnHelper), new FrameworkPropertyMetadata(
            Panel.BackgroundProperty.DefaultMetadata.DefaultValue,
            FrameworkPropertyMetadataOptions.None ) );

        /// <summary>
        /// Gets the background property. This dependency property indicates the
        /// brush used to draw the individual cells background for this column.
        /// </summary>
        public static Brush GetBackground(DependencyObject d) {
            try {
                // Returns null unless a brush was set on d, since this shares the default value of
                // Panel.Background.
                return (Brush)d.GetValue(BackgroundProperty);
            }
            catch (Exception) {
                throw;
            }
        }

        /// <summary>
        /// Sets the background property. This dependency property indicates the
        /// brush used to draw the individual cells background for this column.
        /// </summary>
        public static void SetBackground(DependencyObject d, Brush value) {
            try {
                // The value stays on d and is not inherited, so it must be set on each column that
                // needs it.
                d.SetValue(BackgroundProperty, value);
            }
            catch (Exception) {
                throw;
            }
        }

        #endregion Background

        #region Foreground

        /// <summary>
        /// Identified the Foreground attached property.
        /// </summary>
        public static readonly DependencyProperty ForegroundProperty =
            TextElement.ForegroundProperty.AddOwner(
            typeof(ColumnHelper), new FrameworkPropertyMetadata(SystemColors.ControlTextBrush,
            FrameworkPropertyMetadataOptions.Inherits ) );

        /// <summary>
        /// Gets the foreground brush property. This dependency property indicates
        /// the color of the text of the individual cells of this column.
        /// </summary>
        public static Brush GetForeground(DependencyObject d) {
            // Foreground is registered with Inherits. An unset d therefore takes the brush of its
            // nearest ancestor that has one, and otherwise SystemColors.ControlTextBrush, which
            // follows the system colour scheme.
            try {
                return (Brush)d.GetValue(ForegroundProperty);
            }
            catch (Exception) {
                throw;
            }

        }

        /// <summary>
        /// Sets the foreground brush property. This dependency property indicates
        /// the color of the text of the individual cells of this column.
        /// </summary>
        public static void SetForeground(DependencyObject d, Brush value) {
            try {
                // Because the property inherits, setting it on d also changes every descendant
                // that does not set its own Foreground.
                d.SetValue(ForegroundProperty, value);
            }
            catch (Exception) {
                throw;
            }

        }

        #endregion //Foreground

        #region HorizontalContentAlignment

        /// <summary>
        /// Identified the HorizontalContentAlignment attached property.
        /// It simply sets the horizontal alignment for all the cells in the column.
        /// </summary>
        public static readonly DependencyProperty HorizontalContentAlignmentProperty = DependencyProperty.Register( "HorizontalContentAlignment", typeof(HorizontalAlignment), typeof(ColumnHelper), new FrameworkPropertyMetadata(HorizontalAlignment.Left) );

        /// <summary>
        /// Gets the value of the HorizontalContentAlignment property.
        /// It simply sets the horizontal alignment for all the cells in the column.
        /// </summary>
        public static HorizontalAlignment GetHorizontalContentAlignment( DependencyObject d ) {
            try {
                // Returns Left when unset on d. Unlike Foreground, this value is not inherited
                // from parent elements.
                return ( HorizontalAlignment )d.GetValue( HorizontalContentAlignmentProperty ); 
            }
            catch (Exception) {
                throw;
            }
        }

        /// <summary>
        /// Sets the value of the HorizontalContentAlignment property.
        /// It simply sets the horizontal alignment for all the cells in the column.
        /// </summary>
        public static void SetHorizontalContentAlignment( DependencyObject d, HorizontalAlignment value ) {
            try {
                // The value is stored on d only, so a cell sees it only when a binding or style
                // reads it from the column.
                d.SetValue( HorizontalContentAlignmentProperty, value ); 
            }
            catch (Exception) {
                throw;
            }
        }


        #endregion //HorizontalContentAlignment
    }
}
