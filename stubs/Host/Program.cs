// Stand-in for the browser plug-in's host: creates Scoll.App and runs it on standard input and output.
System.Windows.Application.Run(new Scoll.App(), System.Console.In, System.Console.Out);
