using System.Drawing;
using System.Windows.Forms;

namespace PaintDotNet.Annotation
{
    /// <summary>
    /// Small modal dialog with one text box and one confirm button, used to type a label's value
    /// (the distance of a work-type line). The caller sets the title and the text, and hooks the
    /// button and the key filter.
    /// </summary>
    public class LabelUsedDialog : Form
    {
        public TextBox textBox1;
        public Button button1;

        public LabelUsedDialog()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.textBox1 = new TextBox();
            this.button1 = new Button();
            this.SuspendLayout();

            this.textBox1.Location = new Point(12, 12);
            this.textBox1.Size = new Size(200, 21);
            this.textBox1.TabIndex = 0;

            this.button1.Location = new Point(218, 11);
            this.button1.Size = new Size(75, 23);
            this.button1.TabIndex = 1;
            this.button1.UseVisualStyleBackColor = true;

            this.AcceptButton = this.button1;
            this.ClientSize = new Size(305, 46);
            this.Controls.Add(this.textBox1);
            this.Controls.Add(this.button1);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
