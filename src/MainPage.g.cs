// What Silverlight's build generates from MainPage.xaml.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;

namespace Scoll
{
    public partial class MainPage
    {
        internal Grid LayoutRoot;
        internal Polyline P;
        internal Grid MainInput;

        public void InitializeComponent()
        {
            Application.LoadComponent(this, new Uri("/Scoll;component/MainPage.xaml", UriKind.Relative));
            LayoutRoot = (Grid)FindName("LayoutRoot");
            P = (Polyline)FindName("P");
            MainInput = (Grid)FindName("MainInput");
        }
    }
}
