// The example host: does the engine's part. Builds the scene named by the argument (default "boot"), then
// reads one command a line from standard input (# starts a comment) until the input ends or the game quits.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

static class Program
{
	static void Main(string[] args)
	{
		string scene = args.Length > 0 ? args[0] : "boot";
		if (!Engine.scenes.Contains(scene))
		{
			Console.WriteLine("scenes: " + string.Join(", ", Engine.scenes));
			return;
		}
		Engine.LoadScene(scene, false);
		string line;
		while (!Engine.quit && (line = Console.ReadLine()) != null)
		{
			string[] w = line.Split('#')[0].Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0) continue;
			try { Run(w); }
			catch (Exception e) { Engine.Print(e); }
		}
	}

	static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	static void Run(string[] w)
	{
		switch (w[0])
		{
			case "wait":
				for (int i = int.Parse(w[1]); i > 0 && !Engine.quit; i--) Engine.Frame();
				break;
			case "press": Engine.SetInput("P0" + w[1] + "/" + w[2], 1); break;
			case "release": Engine.SetInput("P0" + w[1] + "/" + w[2], 0); break;
			case "axis": Engine.SetInput("P0" + w[1] + "/" + w[2], F(w[3])); break;
			case "input": Engine.SetInput(w[1], F(w[2])); break;
			case "touch": Contact(w[1], w[2], "OnTriggerEnter", null); break;
			case "exit": Contact(w[1], w[2], "OnTriggerExit", null); break;
			case "hit": Contact(w[1], w[2], "OnCollisionEnter", new Vector3(F(w[3]), F(w[4]), 0)); break;
			case "show": Show(); break;
			default: Console.WriteLine("unknown command: " + w[0]); break;
		}
	}

	static Collider Find(string path)
	{
		string[] parts = path.Split('/', 2);
		GameObject go = GameObject.Find(parts[0]);
		Transform t = go == null ? null : parts.Length > 1 ? go.transform.FindChild(parts[1]) : go.transform;
		if (t == null) throw new ArgumentException("no object " + path);
		return t.GetComponent<Collider>();
	}

	/// <summary>Both sides hear of the contact, as the engine tells them, unless the pair ignores each other or one is off.</summary>
	static void Contact(string a, string b, string message, Vector3? normal)
	{
		Collider ca = Find(a), cb = Find(b);
		if (Physics.GetIgnoreCollision(ca, cb) || !ca.enabled || !cb.enabled) return;
		Deliver(ca, cb, message, normal);
		Deliver(cb, ca, message, -normal);
	}

	static void Deliver(Collider to, Collider other, string message, Vector3? normal)
	{
		object arg = other;
		if (normal != null) arg = new Collision { collider = other, contacts = new[] { new ContactPoint { normal = normal.Value } } };
		to.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
		// A collider without a body of its own is part of the nearest body above it, which hears it too.
		Transform body = to.transform;
		while (body.GetComponent<Rigidbody>() == null && body.parent != null) body = body.parent;
		if (body != to.transform && body.GetComponent<Rigidbody>() != null) body.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
	}

	static void Show()
	{
		Console.WriteLine("frame " + Time.frameCount + ", state " + PuppetMaster.gameState);
		Console.WriteLine("pages: " + string.Join(", ", UI.items.Values.Where(go => go && go.activeInHierarchy && go.GetComponent<Page>() != null).Select(go => go.name)));
		Console.WriteLine("players: " + string.Join(", ", FPI.players) + "; points: " + GameHelper.points[0] + " " + GameHelper.points[1]);
		foreach (MainChar c in UnityEngine.Object.FindObjectsOfType<MainChar>())
			Console.WriteLine(c.name + " at " + c.transform.position + ", onGround " + c.onGround + ", dashing " + c.dashing);
	}
}
