using DevExpress.Xpf.Core;
using System.ComponentModel;
using System.Windows;

namespace _1090_Calvovex_Auslesesoft.Mods
{
    /// <summary>
    /// Interaction logic for PasswordDialog.xaml
    /// </summary>
    public partial class PasswordDialog : DXDialog
    {
        /// <summary>
        /// Stays null unless OK is pressed.
        /// </summary>
        public string Password { get; private set; }

        public PasswordDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Copies the box text only on OK, so a cancel leaves Password unset.
        /// </summary>
        private void OkButton_Click(object sender, CancelEventArgs e)
        {
            Password = passwordBox.Password;
            e.Cancel = false;
        }

        /// <summary>
        /// Lets the dialog close with false; Password stays unset.
        /// </summary>
        private void CancelButton_Click(object sender, CancelEventArgs e)
        {
            e.Cancel = false;
        }
    }
}
