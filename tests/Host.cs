using System;
using System.IO;
using System.Linq;
using UnityEngine;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.Loader;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each run starts the program anew: the game, the example host and the test body are loaded fresh, so no
/// state is left from another test. Runs in the same folder share the saved PlayerPrefs.
/// </summary>
static class Host
{
	class Fresh : AssemblyLoadContext
	{
		public Fresh() : base(true) { }
		protected override Assembly Load(AssemblyName name)
		{
			string path = Path.Combine(AppContext.BaseDirectory, name.Name + ".dll");
			return name.Name == "Game" || name.Name == "example" || name.Name == "tests" ? LoadFromAssemblyPath(path) : null;
		}
	}

	public static StringWriter output;

	public static string NewFolder()
	{
		string dir = Path.Combine(Path.GetTempPath(), "duel-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		return dir;
	}

	static object Anew(Func<Assembly, object> run, string folder)
	{
		TextReader stdin = Console.In;
		TextWriter stdout = Console.Out;
		string cwd = Environment.CurrentDirectory, dir = folder ?? NewFolder();
		try
		{
			Environment.CurrentDirectory = dir;
			Console.SetOut(output = new StringWriter());
			Assembly tests = new Fresh().LoadFromAssemblyName(new AssemblyName("tests"));
			tests.GetType("Host").GetField("output").SetValue(null, output);
			return run(tests);
		}
		catch (TargetInvocationException e)
		{
			ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			return null;
		}
		finally
		{
			Console.SetIn(stdin);
			Console.SetOut(stdout);
			Environment.CurrentDirectory = cwd;
			if (folder == null) Directory.Delete(dir, true);
		}
	}

	/// <summary>Runs the example host on the typed commands, from the scene named, and returns what it printed.</summary>
	public static string Run(string input, string scene = "boot", string folder = null)
	{
		return (string)Anew(tests => {
			Console.SetIn(new StringReader(input));
			tests.GetType("Host").GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, new object[] { scene });
			return output.ToString();
		}, folder);
	}

	static void Main(string scene)
	{
		Assembly host = Assembly.Load("example");
		host.GetType("Program").GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, new object[] { new[] { scene } });
	}

	/// <summary>
	/// Called first by a test: outside a fresh load it runs the same test in a fresh one and answers true; inside,
	/// it answers false and the test goes on.
	/// </summary>
	public static bool Outside(object test, [CallerMemberName] string method = null)
	{
		if (AssemblyLoadContext.GetLoadContext(typeof(Host).Assembly) != AssemblyLoadContext.Default) return false;
		Anew(tests => {
			Type type = tests.GetType(test.GetType().FullName);
			return type.GetMethod(method).Invoke(Activator.CreateInstance(type), null);
		}, null);
		return true;
	}

	/// <summary>Runs another method of the test in a fresh start of the program, in the same folder.</summary>
	public static void Restart(object test, string method)
	{
		Anew(tests => {
			Type type = tests.GetType(test.GetType().FullName);
			return type.GetMethod(method).Invoke(Activator.CreateInstance(type), null);
		}, Environment.CurrentDirectory);
	}

	/// <summary>Builds the scene the way the host starts.</summary>
	public static void Start(string scene = "boot") { UnityEngine.Engine.LoadScene(scene, false); }

	/// <summary>Pad P presses button B for one frame.</summary>
	public static void Tap(int pad, string button)
	{
		Do("press " + pad + " " + button, "wait 2", "release " + pad + " " + button, "wait 1");
	}

	/// <summary>Pad P pushes stick axis A to V for one frame.</summary>
	public static void Stick(int pad, string axis, float value) { Do("axis " + pad + " " + axis + " " + value, "wait 2", "axis " + pad + " " + axis + " 0", "wait 1"); }

	/// <summary>Boots to the main screen and joins pads 1 and 2.</summary>
	public static void JoinBoth()
	{
		Start();
		Do("wait 160");
		Tap(1, "O");
		Tap(2, "O");
	}

	/// <summary>Boots, joins pads 1 and 2, and starts a match until controls begin.</summary>
	public static void StartMatch()
	{
		JoinBoth();
		Do("wait 12");
		Tap(1, "START");
		Do("wait 12");
		Tap(1, "O");
		Do("wait 140");
	}

	/// <summary>Pad P charges briefly and releases: a dash.</summary>
	public static void Dash(int pad) { Do("press " + pad + " U", "wait 5", "release " + pad + " U", "wait 2"); }

	public static bool Shown(string page) { return UI.getItem(page).activeSelf; }
	public static int Count(string line) { return output.ToString().Split('\n').Count(l => l == line); }
	public static MainChar Char(int n) { return GameObject.Find("Char" + n).GetComponent<MainChar>(); }

	/// <summary>Runs host commands, one a line.</summary>
	public static void Do(params string[] lines)
	{
		MethodInfo run = Assembly.Load("example").GetType("Program").GetMethod("Run", BindingFlags.Static | BindingFlags.NonPublic);
		foreach (string line in lines)
			run.Invoke(null, new object[] { line.Split(' ', StringSplitOptions.RemoveEmptyEntries) });
	}
}
