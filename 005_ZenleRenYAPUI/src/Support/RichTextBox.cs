using System.Windows.Documents;

namespace ZenleRen.YAP.UI.Support
{
    /// <summary>
    /// Read-only rich text box whose whole content is set as plain text through Text.
    /// </summary>
    public class RichTextBox : System.Windows.Controls.RichTextBox
    {
        public RichTextBox()
        {
            IsReadOnly = true;
        }

        public string Text
        {
            get { return new TextRange(Document.ContentStart, Document.ContentEnd).Text; }
            set { Document = new FlowDocument(new Paragraph(new Run(value ?? string.Empty))); }
        }
    }
}
