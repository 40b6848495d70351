// Stand-in for Silverlight, its plug-in and the hosting page: only what Scoll calls. Nothing is
// drawn and no clock runs: queued work runs in order.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Browser;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Shapes;
using System.Windows.Threading;
using System.Xml.Linq;

namespace System.Windows
{
    public class Application
    {
        public event EventHandler<StartupEventArgs> Startup;
        public event EventHandler Exit;
        public event EventHandler<ApplicationUnhandledExceptionEventArgs> UnhandledException;

        public UIElement RootVisual { get; set; }

        public static void LoadComponent(object component, Uri resourceLocator)
        {
            var assembly = component.GetType().Assembly;
            var path = resourceLocator.OriginalString.Split("component/")[1];
            Build(component, XElement.Load(assembly.GetManifestResourceStream(assembly.GetName().Name + "." + path)), component);
        }

        private static void Build(object element, XElement xaml, object component)
        {
            foreach (var attribute in xaml.Attributes())
            {
                var eventInfo = element.GetType().GetEvent(attribute.Name.LocalName);
                eventInfo?.AddEventHandler(element, Delegate.CreateDelegate(eventInfo.EventHandlerType, component, attribute.Value));
                if (attribute.Name.LocalName == "Name")
                {
                    ((FrameworkElement)element).Name = attribute.Value;
                }
            }
            foreach (var child in xaml.Elements().Where(e => !e.Name.LocalName.Contains('.')))
            {
                var created = (UIElement)Activator.CreateInstance(typeof(Application).Assembly.GetTypes().Single(t => t.Name == child.Name.LocalName));
                if (element is Grid grid)
                {
                    grid.Children.Add(created);
                }
                else
                {
                    ((UserControl)element).Content = created;
                }
                Build(created, child, component);
            }
        }

        // The plug-in's part: delivers each line ("enter X Y", "move X Y", "leave X Y") to the
        // topmost element and runs the queued work, then writes each Polyline.
        public static void Run(Application app, TextReader input, TextWriter page)
        {
            HtmlPage.Window.Page = page;
            app.Startup?.Invoke(app, new StartupEventArgs());
            var queue = Deployment.Current.Dispatcher.Queue;
            for (var line = input.ReadLine(); line != null; line = input.ReadLine())
            {
                var words = line.Split(' ');
                var at = words.Skip(1).Select(word => double.Parse(word, CultureInfo.InvariantCulture)).ToArray();
                var target = app.RootVisual.Tree().Last();
                Deliver(app, () => target.RaiseMouse(words[0], new MouseEventArgs { Position = new Point(at[0], at[1]) }));
                while (queue.Count > 0)
                {
                    Deliver(app, queue.Dequeue());
                }
            }
            foreach (var polyline in app.RootVisual.Tree().OfType<Polyline>())
            {
                page.WriteLine("polyline " + string.Join(" ", polyline.Points.Select(p => FormattableString.Invariant($"{p.X},{p.Y}"))));
            }
            app.Exit?.Invoke(app, EventArgs.Empty);
        }

        private static void Deliver(Application app, Action work)
        {
            try
            {
                work();
            }
            catch (Exception exception)
            {
                var args = new ApplicationUnhandledExceptionEventArgs { ExceptionObject = exception };
                app.UnhandledException?.Invoke(app, args);
                if (!args.Handled)
                {
                    throw;
                }
            }
        }
    }

    public class StartupEventArgs : EventArgs
    {
    }

    public class ApplicationUnhandledExceptionEventArgs : EventArgs
    {
        public Exception ExceptionObject { get; set; }
        public bool Handled { get; set; }
    }

    public class Deployment
    {
        public static Deployment Current { get; } = new();
        public Dispatcher Dispatcher { get; } = new();
    }

    public record struct Point(double X, double Y);

    public record struct Duration(TimeSpan TimeSpan);

    public class UIElement
    {
        public event MouseEventHandler MouseEnter;
        public event MouseEventHandler MouseMove;
        public event MouseEventHandler MouseLeave;

        internal void RaiseMouse(string name, MouseEventArgs e)
        {
            (name == "enter" ? MouseEnter : name == "move" ? MouseMove : MouseLeave)?.Invoke(this, e);
        }

        // This element and all inside it: with no layout the last one is the topmost.
        internal IEnumerable<UIElement> Tree()
        {
            IEnumerable<UIElement> inside = this is UserControl control ? [control.Content] : this is Grid grid ? grid.Children : [];
            return inside.SelectMany(e => e.Tree()).Prepend(this);
        }
    }

    public class FrameworkElement : UIElement
    {
        public string Name { get; set; }

        public object FindName(string name)
        {
            return Tree().OfType<FrameworkElement>().FirstOrDefault(e => e.Name == name);
        }
    }
}

namespace System.Windows.Threading
{
    public class Dispatcher
    {
        internal readonly Queue<Action> Queue = new();

        public void BeginInvoke(Action work)
        {
            Queue.Enqueue(work);
        }
    }
}

namespace System.Windows.Controls
{
    public class UserControl : FrameworkElement
    {
        public UIElement Content { get; set; }
    }

    public class Grid : FrameworkElement
    {
        public List<UIElement> Children { get; } = new();
    }
}

namespace System.Windows.Shapes
{
    public class Polyline : FrameworkElement
    {
        public List<Point> Points { get; } = new();
    }
}

namespace System.Windows.Input
{
    public delegate void MouseEventHandler(object sender, MouseEventArgs e);

    public class MouseEventArgs : EventArgs
    {
        internal Point Position;

        /// <summary>
        /// relativeTo is ignored in this stub, so every element gets the same point, unlike
        /// Silverlight, which gives the position relative to the element passed.
        /// </summary>
        public Point GetPosition(UIElement relativeTo)
        {
            return Position;
        }
    }
}

namespace System.Windows.Media.Animation
{
    public class Storyboard
    {
        private int begun;

        public Duration Duration { get; set; }

        public event EventHandler Completed;

        // Queues one Completed, which Stop or a later Begin drops.
        public void Begin()
        {
            // In this stub Completed is queued at once and Duration is ignored, unlike
            // Silverlight, which raises Completed only after the animation's duration has passed.
            var run = ++begun;
            Deployment.Current.Dispatcher.BeginInvoke(() =>
            {
                if (run == begun)
                {
                    Completed?.Invoke(this, EventArgs.Empty);
                }
            });
        }

        public void Stop()
        {
            begun++;
        }
    }
}

namespace System.Windows.Browser
{
    public static class HtmlPage
    {
        public static HtmlWindow Window { get; } = new();
    }

    public class HtmlWindow
    {
        internal TextWriter Page;

        public void Eval(string code)
        {
            // In this stub the code is written out, not run, and nothing is returned, unlike
            // Silverlight, whose Eval runs the script in the page and returns its result.
            Page.WriteLine(code);
        }
    }
}

namespace System.Windows.Documents
{
    public class TextElement
    {
    }
}

namespace System.Windows.Ink
{
    public class Stroke
    {
    }
}
