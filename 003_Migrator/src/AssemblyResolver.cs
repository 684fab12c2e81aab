using System;
using System.IO;
using System.Reflection;
using System.Threading;

internal class AssemblyResolver
{
	private delegate string StringLookup(int key);

	private static Assembly LoadedAssembly;

	private static object SyncRoot = new object();

	private static int Registered;

	private static string[] AssemblyNames;

	/// <summary>
	/// Held as a delegate field and called through it.
	/// </summary>
	private static StringLookup Lookup = DecodeString;

	public static void RegisterResolver()
	{
		// Double-checked registration so the handler is attached at most once even with concurrent
		// callers.
		if (Registered == 0)
		{
			try
			{
				Monitor.Enter(SyncRoot);
				if (Registered == 0)
				{
					AppDomain.CurrentDomain.ResourceResolve += OnResourceResolve;
					Registered = 1;
				}
			}
			finally
			{
				Monitor.Exit(SyncRoot);
			}
		}
	}

	public static string DecodeString(int key)
	{
		char[] chars = "fVYiO".ToCharArray();
		for (int i = chars.Length - 1; i >= 0; i--)
		{
			chars[i] = (char)(chars[i] ^ 0x5D ^ key);
		}
		return new string(chars);
	}

	public static Assembly OnResourceResolve(object sender, ResolveEventArgs args)
	{
		return ResolveAssembly(args.Name);
	}

	private static Assembly ResolveAssembly(string name)
	{
		// A failed load is swallowed and leaves AssemblyNames null, so the next request retries
		// the load.
		if (AssemblyNames == null)
		{
			Monitor.Enter(SyncRoot);
			try
			{
				if (AssemblyNames == null)
				{
					using Stream manifestResourceStream = typeof(AssemblyResolver).Assembly.GetManifestResourceStream(Lookup.Invoke(125));
					if (manifestResourceStream != null)
					{
						LoadedAssembly = LoadAssembly(manifestResourceStream);
					}
				}
			}
			catch
			{
			}
			finally
			{
				Monitor.Exit(SyncRoot);
			}
		}
		if (AssemblyNames == null)
		{
			return null;
		}
		string[] names = AssemblyNames;
		for (int i = 0; i < names.Length; i++)
		{
			// Names compare case-insensitively; every match returns the single loaded assembly.
			if (string.Equals(name, names[i], StringComparison.OrdinalIgnoreCase))
			{
				return LoadedAssembly;
			}
		}
		return null;
	}

	private static Assembly LoadAssembly(Stream stream)
	{
		using BinaryReader binaryReader = new BinaryReader(StreamFactory.Decode(stream));
		int count = binaryReader.ReadInt32() ^ 581181841;
		string[] names = new string[count];
		for (int i = 0; i < count; i++)
		{
			string text = binaryReader.ReadString();
			char[] chars = new char[text.Length];
			for (int j = 0; j < chars.Length; j++)
			{
				chars[j] = (char)(text[j] ^ 0xF20);
			}
			names[i] = new string(chars);
		}
		int length = binaryReader.ReadInt32() ^ 1281475948;
		byte[] array = binaryReader.ReadBytes(length);
		// Names are published only once the assembly is loaded, so a resolve that sees them
		// always finds LoadedAssembly set, and a failure leaves them null for a retry.
		LoadedAssembly = Assembly.Load(array);
		AssemblyNames = names;
		return LoadedAssembly;
	}
}
