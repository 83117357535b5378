/*
 * Splits a container width among grid columns. A column is either sized, with a finite Width that
 * is scaled by one shared ratio, or unsized, with a NaN or infinite Width, and then gets an equal
 * share of the space the sized columns leave. MinWidth is a lower bound in both cases.
 * CalculateInfo sums what the columns ask for, CalculateRatio turns those sums into a ratio and a
 * share, and SetWidthForColumns writes floored ActualWidth values, with the last column taking the
 * rounding remainder. ModifyOneColumnWidth pins one column and runs the same steps for all the
 * others.
 */
using System.Collections;
using System.Collections.Generic;
using System;

namespace DevExpress.Mobile.DataGrid.Internal {
    public class ColumnsLayoutCalculator  {
        public static void CalculateColumnsWidth(IList columns, double containerWidth) {   
            ColumnsLayoutCalculatorInfo info = CalculateInfo(columns);
            info.CalculateRatio(containerWidth);
            SetWidthForColumns(columns, info, containerWidth);
        }        

        /// <summary>
        /// Pins this column and lays out the rest in the space left over. An invalid Width, or a
        /// Width below MinWidth when fixIncorrectWidth is set, is first replaced by MinWidth. A
        /// negative or non-finite MinWidth is read as 0.
        /// </summary>
        public static void ModifyOneColumnWidth(ILayoutCalculatorItem column, IList columns, double containerWidth, bool fixIncorrectWidth) {
            if((fixIncorrectWidth && column.Width < GetCorrectDoubleValue(column.MinWidth)) || !IsCorrectValue(column.Width))
                column.Width = GetCorrectDoubleValue(column.MinWidth);
            
            double width = Math.Max(column.Width, column.MinWidth);
            
            column.ActualWidth = width;
            List<ILayoutCalculatorItem> otherColumns = new List<ILayoutCalculatorItem>();
            for(int i = 0; i < columns.Count; i++) {
                if(columns[i] != column)
                    otherColumns.Add(columns[i] as ILayoutCalculatorItem);
            }

            double otherColumnsTargetWidth = containerWidth - width;
            CalculateColumnsWidth(otherColumns, otherColumnsTargetWidth);

            double otherColumnsWidth = 0;
            for(int i = 0; i < otherColumns.Count; i++)
                otherColumnsWidth += otherColumns[i].ActualWidth;
            // The other columns can overflow their target because of their MinWidth floors, and
            // the excess comes out of this column's ActualWidth while its Width is left unchanged.
            // Example: container 500 and pinned width 300 give a target of 200; a single other
            // column with MinWidth 250 still gets 250, so the pinned ActualWidth drops to 300 - 50
            // = 250.
            if(otherColumnsWidth > otherColumnsTargetWidth) {
                column.ActualWidth = width - (otherColumnsWidth - otherColumnsTargetWidth);
            }
        }

        /// <summary>
        /// Only NaN counts as unset here. Any other Width, infinite included, is copied to
        /// ActualWidth unchanged, and the sum of all ActualWidth values is returned.
        /// </summary>
        public static double SetDefaultWidthToColumnsAndReturnTotalWidth(IList columns, double defaultValue) {
            double result = 0;
            foreach(ILayoutCalculatorItem column in columns) {
                if(double.IsNaN(column.Width))
                    column.ActualWidth = defaultValue;
                else
                    column.ActualWidth = column.Width;
                result += column.ActualWidth;
            }
            return result;
        }

        /// <summary>
        /// Maps NaN, either infinity and negative values to 0, so the sums below never pick them
        /// up.
        /// </summary>
        static double GetCorrectDoubleValue(double value) {
            if(!IsCorrectValue(value) || value < 0)
                return 0;
            return value;
        }

        static bool IsCorrectValue(double value) {
            return !double.IsInfinity(value) && !double.IsNaN(value);
        }

        /// <summary>
        /// An unsized column adds its clamped MinWidth to RequiredWidth and
        /// MinSumColumnsWithoutWidth. A sized column adds max(Width, MinWidth) to RequiredWidth and
        /// MaxSumColumnsWithWidths.
        /// </summary>
        static ColumnsLayoutCalculatorInfo CalculateInfo(IList columns) {
            ColumnsLayoutCalculatorInfo info = new ColumnsLayoutCalculatorInfo();
            foreach(ILayoutCalculatorItem column in columns) {
                if(!IsCorrectValue(column.Width)) {
                    info.ColumnsWithoutWidthCount++;
                    var columnMinWidth = GetCorrectDoubleValue(column.MinWidth);
                    info.RequiredWidth += columnMinWidth;
                    info.MinSumColumnsWithoutWidth += columnMinWidth;
                } else {
                    var columnMinWidthWithWidth = GetCorrectDoubleValue(column.Width < column.MinWidth ? column.MinWidth : column.Width);
                    info.MaxSumColumnsWithWidths += columnMinWidthWithWidth;
                    info.RequiredWidth += columnMinWidthWithWidth;
                }
            }
            return info;
        }

        /// <summary>
        /// Each width is floored, and the last column is widened to whatever is left of
        /// containerWidth. Example: widths 100 and 200 in 301 give a ratio of 301/300, so the first
        /// column gets floor(100.33) = 100. The second gets floor(200.67) = 200, which is raised to
        /// 301 - 100 = 201.
        /// </summary>
        static void SetWidthForColumns(IList columns, ColumnsLayoutCalculatorInfo info, double containerWidth) {
            double sumWidth = 0;
            double width = 0;
            int i = 0;
            int columnCount = columns.Count;
            foreach(ILayoutCalculatorItem column in columns) {
                if(!IsCorrectValue(column.Width)) {
                    width = Math.Floor(Math.Max(GetCorrectDoubleValue(column.MinWidth), info.WidthForColumnsWithoutWidth));
                } else {
                    width = Math.Floor(Math.Max(column.MinWidth, column.Width * info.Ratio));
                }
                if(i == columnCount - 1) {
                    var lastColumnWidth = containerWidth - sumWidth;
                    width = lastColumnWidth < width ? width: lastColumnWidth;
                }
                column.ActualWidth = width;
                sumWidth += width;
                i++;
            }
        }
    }
    class ColumnsLayoutCalculatorInfo {
        public ColumnsLayoutCalculatorInfo() {
            RequiredWidth = 0;
            MaxSumColumnsWithWidths = 0;
            MinSumColumnsWithoutWidth = 0;
            ColumnsWithoutWidthCount = 0;
            Ratio = 0;
            WidthForColumnsWithoutWidth = 0;
        }
        public double RequiredWidth { get; set; }
        public double MaxSumColumnsWithWidths { get; set; }
        public double MinSumColumnsWithoutWidth { get; set; }
        public int ColumnsWithoutWidthCount { get; set; }
        public double Ratio { get; set; }
        public double WidthForColumnsWithoutWidth { get; set; }
        /// <summary>
        /// If the demands fit and some columns are unsized, sized columns keep ratio 1 and the
        /// unsized ones split what is left equally. If the demands fit and every column is sized,
        /// all of them stretch by containerWidth / RequiredWidth. If the demands overflow, unsized
        /// columns are held at their minimums and sized ones shrink into the rest.
        /// </summary>
        public void CalculateRatio(double containerWidth) {
            if(RequiredWidth <= containerWidth) {
                if(ColumnsWithoutWidthCount > 0) {
                    Ratio = 1;
                    WidthForColumnsWithoutWidth = (containerWidth - MaxSumColumnsWithWidths) / ColumnsWithoutWidthCount;
                } else {
                    Ratio = containerWidth / RequiredWidth;
                }
            } else {
                var sumColumnsWithWidthsDelta = containerWidth - MinSumColumnsWithoutWidth;
                Ratio = sumColumnsWithWidthsDelta / MaxSumColumnsWithWidths;
            }
        }
    }
}
