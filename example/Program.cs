using System;

/// <summary>
/// The start: builds the scene, then reads one command a line from standard input and prints the
/// status after each. Blank lines and lines starting with # are skipped.
/// </summary>
public static class Program {

	public static void Main () {
		var scene = new Scene();
		Console.WriteLine(scene.Status());
		string line;
		while ((line = Console.ReadLine()) != null) {
			if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#")) continue;
			Console.WriteLine("> " + line);
			try {
				scene.Run(line);
			} catch (Exception e) {
				Console.WriteLine("error: " + e.Message);
			}
			Console.WriteLine(scene.Status());
		}
	}
}
