using System;
using System.Windows.Forms;

namespace Garvanex.Infrastructure.Utililities.Controls
{
    public static class ControlExtensions
    {
        /// <summary>Holds the control's layout until disposed, then lays it out and repaints it once.</summary>
        public static IDisposable NoRedraw(this Control control)
        {
            control.SuspendLayout();

            return new DisposableAction(() =>
            {
                control.ResumeLayout(true);
                control.Invalidate(true);
            });
        }
    }
}
