/*
 * Shows the absolute value of each independent column's entry in the first row of the matrix,
 * which pairs it with the dependent column.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace SoilAttributePrediction
{
    public partial class ViewCorrelation : Form
    {
        public ViewCorrelation(double[,] matrix, List<string> xColumns, string yColumn)
        {
            InitializeComponent();

            dataGridView.Columns.Add("", "");
            dataGridView.Columns.Add(yColumn, yColumn);
            // Matrix index i maps to xColumns[i - 1] because index 0 is the dependent column.
            for (int i = 1; i < matrix.GetLength(0); i++)
            {
                dataGridView.Rows.Add();
                dataGridView.Rows[i - 1].Cells[0].Value = xColumns[i - 1];
                dataGridView.Rows[i - 1].Cells[1].Value = Math.Abs(matrix[0, i]);
            }
        }
    }
}
