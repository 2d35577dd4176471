using System.Windows.Forms;

namespace Garvanex.Controls
{
    public static class DialogUtils
    {
        /// <summary>A Yes/No question, with the info below it.</summary>
        public static DialogResult ShowConfirmation(string question, string info, string caption) =>
            MessageBox.Show(question + "\n\n" + info, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
    }
}
