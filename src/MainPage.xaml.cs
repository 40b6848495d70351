/*
 * Turns a mouse swipe across the control into inertial scrolling of the browser window. Mouse
 * enter starts recording pointer samples. Mouse leave derives a per-tick velocity and a coast time
 * from the samples, then starts a 10 ms storyboard. Each time the storyboard completes, the window
 * scrolls and the storyboard restarts. Speed stays constant for const_time ticks, then decreases
 * until both components are at or below 0.3.
 */
using System;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Browser;
using System.Collections.Generic;
using System.Globalization;

namespace Scoll
{
    public partial class MainPage : UserControl
    {
        /// <summary>
        /// Each decelerating tick subtracts dec, which equals this value, from a component's
        /// magnitude.
        /// </summary>
        const double V_Min = 0.3; // Boundary condition
        private double dec = V_Min; // Deceleration

        /// <summary>
        /// Counts coasting ticks until it reaches const_time.
        /// </summary>
        private double Current_Time; //Ticks
        private Point StartPoint;
        private Point EndPoint;
        /// <summary>
        /// The number of samples serves as the swipe's duration when velocity is computed.
        /// </summary>
        private List<Point> TempPoints = new List<Point>();
        private bool IsRecording = true;

        private double v_x;
        private double v_y;

        private double const_time;

        /// <summary>
        /// Has no animations and is used only as a 10 ms timer; timer_Completed restarts it.
        /// </summary>
        public Storyboard timer = new Storyboard { Duration = new Duration(TimeSpan.FromMilliseconds(10)) };

        public void ScollBy(double x, double y)
        {
            // InvariantCulture keeps a dot as the decimal separator in the generated script.
            HtmlPage.Window.Eval(string.Format(CultureInfo.InvariantCulture, "window.scrollBy({0},{1});", x, y));
        }


        public MainPage()
        {
            InitializeComponent();

            timer.Completed += new EventHandler(timer_Completed);
        }

        void timer_Completed(object sender, EventArgs e)
        {
            // Both components are small enough, so state is reset and the timer is not restarted,
            // which ends the loop.
            if (Math.Abs(v_x)<=V_Min && Math.Abs(v_y)<=V_Min)
            {
                v_x = 0;
                v_y = 0;
                const_time = 0;
                Current_Time = 0;
            }
            else
            {
                // Applying Deceleration
                if (Current_Time < const_time) Current_Time ++;
                else
                {
                    // The sign is kept while the magnitude shrinks. Example: 2 becomes 1.7, 1.4
                    // and so on, and stops changing once it is 0.3 or less.
                    if ( Math.Abs(v_x) > V_Min ) v_x = Math.Sign(v_x) * (Math.Abs(v_x) - Math.Abs(dec));
                    if ( Math.Abs(v_y) > V_Min ) v_y = Math.Sign(v_y) * (Math.Abs(v_y) - Math.Abs(dec));

                }
                ScollBy(v_x, v_y);
                // Restarting here schedules the next tick.
                timer.Begin();
            }

        }

        private void MainInput_MouseMove(object sender, MouseEventArgs e)
        {
            if (IsRecording)
            {
                TempPoints.Add(e.GetPosition(null));
            }
        }

        private void MainInput_MouseEnter(object sender, MouseEventArgs e)
        {
            P.Points.Clear();
            P.Points.Add(e.GetPosition(null));

            IsRecording = true;

            StartPoint = e.GetPosition(null);

            TempPoints.Clear();
            TempPoints.Add(StartPoint);
        }

        private void MainInput_MouseLeave(object sender, MouseEventArgs e)
        {
            IsRecording = false;
            EndPoint = TempPoints[TempPoints.Count - 1];

            // Example: a drag 60 px left over 20 samples gives v_x = 3, which scrolls right by 3
            // px per tick.
            v_x = (StartPoint.X - EndPoint.X)/TempPoints.Count;
            v_y = (StartPoint.Y - EndPoint.Y)/TempPoints.Count;

            // This is integer division. With 20 samples the speed holds for 5 ticks; with more
            // than 100 samples there is no coasting.
            const_time = 100 / TempPoints.Count;

            P.Points.Add(EndPoint);

            // Stopping first restarts a running timer, so the new velocity takes over.
            timer.Stop();
            timer.Begin();
        }


    }
}
