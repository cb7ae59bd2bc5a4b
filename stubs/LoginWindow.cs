// Stand-in for the sign-in dialog that Window_KeyDown opens on Ctrl+F+T: a sign-in service is not
// rebuilt here. A password box and an OK button that closes the dialog; it unlocks nothing.
using System.Windows;
using System.Windows.Controls;

namespace IxbeZo
{
    public class LoginWindow : Window
    {
        public LoginWindow()
        {
            Title = "Login";
            SizeToContent = SizeToContent.WidthAndHeight;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            StackPanel panel = new StackPanel();
            panel.Margin = new Thickness(10);
            panel.Children.Add(new PasswordBox() { Width = 160 });
            Button btnOk = new Button() { Content = "OK", IsDefault = true, Margin = new Thickness(0, 8, 0, 0) };
            btnOk.Click += (sender, e) => Close();
            panel.Children.Add(btnOk);
            Content = panel;
        }
    }
}
