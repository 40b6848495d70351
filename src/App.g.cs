// What Silverlight's build generates from App.xaml.
using System;
using System.Windows;

namespace Scoll
{
    public partial class App
    {
        public void InitializeComponent()
        {
            Application.LoadComponent(this, new Uri("/Scoll;component/App.xaml", UriKind.Relative));
        }
    }
}
