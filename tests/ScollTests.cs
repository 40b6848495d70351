/*
 * Runs the app through the stub plug-in on scripted mouse lines and checks what reaches the page:
 * the scroll calls, the drawn polyline and the error script.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows;
using Xunit;

namespace Scoll
{
    public class ScollTests
    {
        private static string[] Run(params string[] input)
        {
            var page = new StringWriter();
            Application.Run(new App(), new StringReader(string.Join("\n", input)), page);
            return page.ToString().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries);
        }

        [Fact]
        public void StrokeIsDrawnAndGlidesThePageUntilItStops()
        {
            // After the enter at 300, nineteen moves step left by 10, from 290 down to 110, and
            // the leave at 100 is 10 further on.
            var moves = Enumerable.Range(1, 19).Select(i => $"move {300 - 10 * i} 100");
            var page = Run(moves.Prepend("enter 300 100").Append("leave 100 100").ToArray());

            Assert.Equal(Enumerable.Repeat("window.scrollBy(9.5,0);", 5), page.Take(5));
            Assert.Equal("window.scrollBy(9.2,0);", page[5]);
            Assert.Equal(36, page.Count(line => line.StartsWith("window.scrollBy(")));
            Assert.Equal("polyline 300,100 110,100", page.Last());
        }

        [Fact]
        public void StrokeWithNoMovementScrollsNothing()
        {
            Assert.Equal(new[] { "polyline 50,50 50,50" }, Run("enter 50 50", "leave 50 50"));
        }

        [Fact]
        public void UnhandledErrorIsThrownInThePageAndThePlugInGoesOn()
        {
            // The leave before any enter makes the app throw, the error reaches the page as a
            // thrown script, and the stroke that follows still scrolls.
            var page = Run("leave 10 10", "enter 300 100", "move 250 100", "leave 250 100");

            Assert.StartsWith("throw new Error(\"Unhandled Error in Silverlight Application Index was out of range", page[0]);
            Assert.Contains(@"\n   at ", page[0]);
            Assert.EndsWith("\");", page[0]);
            Assert.Equal("window.scrollBy(25,0);", page[1]);
        }
    }
}
