using System.Windows;

namespace Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels
{
    /// <summary>
    /// What the text dialog shows and how: the text, whether it can be edited, the box's minimum
    /// height, the alignment of the text and the width of its border.
    /// </summary>
    public class ShowTextContentDialogViewModelParams
    {
        public string Text { get; set; }

        public bool IsReadOnly { get; set; }

        public double MinHeight { get; set; }

        public HorizontalAlignment HorizontalContentAlignment { get; set; }

        public double BorderThickness { get; set; }
    }
}
