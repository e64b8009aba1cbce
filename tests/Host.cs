using System;
using System.IO;
using System.Reflection;
using System.Runtime.Loader;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the example host on typed commands in a fresh load of the game, so each run starts the program anew,
/// and returns what it printed. Runs in the same folder share the saved PlayerPrefs.
/// </summary>
static class Host
{
	class Fresh : AssemblyLoadContext
	{
		public Fresh() : base(true) { }
		protected override Assembly Load(AssemblyName name)
		{
			string path = Path.Combine(AppContext.BaseDirectory, name.Name + ".dll");
			return name.Name == "Game" || name.Name == "example" ? LoadFromAssemblyPath(path) : null;
		}
	}

	public static string NewFolder()
	{
		string dir = Path.Combine(Path.GetTempPath(), "duel-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		return dir;
	}

	public static string Run(string input, string scene = "boot", string folder = null)
	{
		TextReader stdin = Console.In;
		TextWriter stdout = Console.Out;
		string cwd = Environment.CurrentDirectory;
		StringWriter output = new StringWriter();
		try
		{
			Environment.CurrentDirectory = folder ?? NewFolder();
			Console.SetIn(new StringReader(input));
			Console.SetOut(output);
			Assembly host = new Fresh().LoadFromAssemblyName(new AssemblyName("example"));
			host.GetType("Program").GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, new object[] { new[] { scene } });
		}
		finally
		{
			Console.SetIn(stdin);
			Console.SetOut(stdout);
			Environment.CurrentDirectory = cwd;
		}
		return output.ToString();
	}
}
