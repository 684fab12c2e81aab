using System;
using System.IO;
using System.Reflection;

/// <summary>
/// Static accessors over tables decoded once from an embedded resource, plus a decoder for
/// serialized typed arrays.
/// </summary>
internal class ResourceData
{
	/// <summary>
	/// Built on first access to Instance; a missing or malformed resource makes the type
	/// initializer throw, and every later access fails the same way.
	/// </summary>
	private sealed class ResourceTables
	{
		private static readonly ResourceNameProvider NameProvider = GetResourceName;

		public static readonly ResourceTables Instance = new ResourceTables();

		internal int[] Int32Values;

		internal long[] Int64Values;

		internal float[] SingleValues;

		internal double[] DoubleValues;

		private ResourceTables()
		{
			MemoryStream stream = StreamFactory.Decode(Assembly.GetExecutingAssembly().GetManifestResourceStream(NameProvider.Invoke()));
			Load(stream);
		}

		private void Load(Stream stream)
		{
			BinaryReader binaryReader = new BinaryReader(stream);
			// Each section starts with an XOR-masked count; a count of zero or less leaves that
			// table null, so reads from it throw.
			int count = binaryReader.ReadInt32() ^ 671762851;
			if (count > 0)
			{
				Int32Values = new int[count];
				// Fills from the last index down, so the stream holds each table in reverse order.
				while (--count >= 0)
				{
					Int32Values[count] = binaryReader.ReadInt32() ^ 2033623644;
				}
			}
			count = binaryReader.ReadInt32() ^ 2043156731;
			if (count > 0)
			{
				Int64Values = new long[count];
				while (--count >= 0)
				{
					// The long mask covers only the low 32 bits of each value.
					Int64Values[count] = binaryReader.ReadInt64() ^ 374225451;
				}
			}
			count = binaryReader.ReadInt32() ^ 867980783;
			if (count > 0)
			{
				SingleValues = new float[count];
				while (--count >= 0)
				{
					// Float and double entries are stored unmasked; only their counts are masked.
					SingleValues[count] = binaryReader.ReadSingle();
				}
			}
			count = binaryReader.ReadInt32() ^ 1352964107;
			if (count > 0)
			{
				DoubleValues = new double[count];
				while (--count >= 0)
				{
					DoubleValues[count] = binaryReader.ReadDouble();
				}
			}
		}

		/// <summary>
		/// Layout: type name, masked count, kind byte, then elements. The type name is resolved
		/// before any kind check, so an unknown name throws even for byte and char arrays.
		/// </summary>
		internal static Array ReadArray(MemoryStream stream)
		{
			BinaryReader binaryReader = new BinaryReader(stream);
			string typeName = binaryReader.ReadString();
			int count = binaryReader.ReadInt32() ^ 1459458951;
			byte kind = binaryReader.ReadByte();
			Type type = Type.GetType(typeName, true);
			if (kind == 1)
			{
				byte[] array = new byte[count];
				// A short stream leaves the tail of the array zeroed rather than failing.
				binaryReader.Read(array, 0, count);
				return array;
			}
			if (kind == 2)
			{
				return binaryReader.ReadChars(count);
			}
			Array result = Array.CreateInstance(type, count);
			FillArray(kind, result, count, binaryReader);
			return result;
		}

		/// <summary>
		/// Boxes each element for SetValue, so the element type must accept the boxed value for its
		/// kind code.
		/// </summary>
		private static void FillArray(byte kind, Array array, int count, BinaryReader reader)
		{
			for (int i = 0; i < count; i++)
			{
				object value;
				switch (kind)
				{
				case 3:
					value = reader.ReadBoolean();
					break;
				case 4:
					value = reader.ReadDouble();
					break;
				case 5:
					value = reader.ReadInt16();
					break;
				case 6:
					value = reader.ReadInt32();
					break;
				case 7:
					value = reader.ReadInt64();
					break;
				case 8:
					value = reader.ReadSByte();
					break;
				case 9:
					value = reader.ReadSingle();
					break;
				case 10:
					value = reader.ReadUInt16();
					break;
				case 11:
					value = reader.ReadUInt32();
					break;
				case 12:
					value = reader.ReadUInt64();
					break;
				case 13:
					value = reader.ReadDecimal();
					break;
				default:
					throw new InvalidOperationException();
				}
				array.SetValue(value, i);
			}
		}
	}

	private delegate string ResourceNameProvider();

	public static int ReadInt(int index)
	{
		return ResourceTables.Instance.Int32Values[index];
	}

	public static long ReadLong(int index)
	{
		return ResourceTables.Instance.Int64Values[index];
	}

	public static float ReadFloat(int index)
	{
		return ResourceTables.Instance.SingleValues[index];
	}

	public static double ReadDouble(int index)
	{
		return ResourceTables.Instance.DoubleValues[index];
	}

	public static Array LoadArray(byte[] data)
	{
		using MemoryStream stream = StreamFactory.Decode(new MemoryStream(data));
		return ResourceTables.ReadArray(stream);
	}

	public static string GetResourceName()
	{
		char[] chars = "\u000C5\u0017-\u0019".ToCharArray();
		// Every character is XORed with 0x61 to yield the resource name.
		for (int i = chars.Length - 1; i >= 0; i--)
		{
			chars[i] = (char)(chars[i] ^ 0x61);
		}
		return new string(chars);
	}
}
