/*
 * Knows the program's main window, and shows a window's help when F1 is pressed in it.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace LanroRen
{
    public class hkLayoutManager
    {
        /// <summary>
        /// The layout of the running program, set when its main window is made.
        /// </summary>
        public static hkLayoutManager CurrentLayout = null;

        /// <summary>
        /// What each window is for, by its class name, shown as its F1 help.
        /// </summary>
        private static Dictionary<string, string> m_help = new Dictionary<string, string>()
        {
            { "hkConfigureProjectForm", "Sets, for each asset type, the folder or the include and exclude paths its files are read from, "
                + "how they are exported (binary with its extension, XML, the export folder relative to the project or absolute), "
                + "and the command run after an export, whose $(NAME) macros are shown expanded." },
        };

        private Form m_mainForm;

        public hkLayoutManager( Form mainForm )
        {
            m_mainForm = mainForm;
        }

        public Form GetMainForm()
        {
            return m_mainForm;
        }

        /// <summary>
        /// Shows the form's help when F1 is pressed anywhere in it. The returned handler, attached
        /// to FormClosed, stops the monitoring.
        /// </summary>
        public static FormClosedEventHandler MonitorGlobalF1Key( Form form )
        {
            KeyEventHandler onKeyDown = delegate( object sender, KeyEventArgs e )
            {
                if( e.KeyCode == Keys.F1 )
                {
                    e.Handled = true;
                    string help;
                    if( !m_help.TryGetValue( form.GetType().Name, out help ) )
                    {
                        help = "No help is available for this window.";
                    }
                    MessageBox.Show( form, help, form.Text + " Help" );
                }
            };
            form.KeyPreview = true;
            form.KeyDown += onKeyDown;
            return delegate( object sender, FormClosedEventArgs e ) { form.KeyDown -= onKeyDown; };
        }
    }
}
