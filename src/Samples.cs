using System;

/// <summary>
/// The C# sample snippets that the free edition offers from the Samples menu (SampleLoader). Each
/// one shows one kind of conversion and stays well under the free edition's snippet limit.
/// </summary>
internal static class Samples
{
	/// <summary>
	/// The C# source of a sample. The same source serves both output structures (.h and .cpp
	/// files, or header files only), so singleFileOutput does not change it.
	/// </summary>
	internal static void GetSource(Sample sample, out string source, bool singleFileOutput)
	{
		switch (sample)
		{
			case Sample.Arrays:
				source = Arrays;
				break;
			case Sample.Casting:
				source = Casting;
				break;
			case Sample.Collections:
				source = Collections;
				break;
			case Sample.ConditionalCompilation:
				source = ConditionalCompilation;
				break;
			case Sample.Enums:
				source = Enums;
				break;
			case Sample.EventsAndDelegates:
				source = EventsAndDelegates;
				break;
			case Sample.Inheritance:
				source = Inheritance;
				break;
			case Sample.GenericClasses:
				source = GenericClasses;
				break;
			case Sample.GenericMethods:
				source = GenericMethods;
				break;
			case Sample.Interfaces:
				source = Interfaces;
				break;
			case Sample.OperatorOverloading:
				source = OperatorOverloading;
				break;
			case Sample.Properties:
				source = Properties;
				break;
			case Sample.TryCatchFinally:
				source = TryCatchFinally;
				break;
			case Sample.VariableDeclarations:
				source = VariableDeclarations;
				break;
			default:
				throw new ArgumentOutOfRangeException("sample");
		}
		source = source.Replace("\r\n", "\n").Replace("\n", Environment.NewLine);
	}

	private const string Arrays = @"public class ArraySample
{
	private int[] numbers = new int[10];
	private string[] names = { ""one"", ""two"", ""three"" };
	private double[,] grid = new double[3, 4];

	public int Sum()
	{
		int total = 0;
		for (int i = 0; i < numbers.Length; i++)
		{
			total += numbers[i];
		}
		return total;
	}

	public string FirstName()
	{
		return names[0];
	}

	public void Fill(double value)
	{
		for (int row = 0; row < grid.GetLength(0); row++)
		{
			for (int column = 0; column < grid.GetLength(1); column++)
			{
				grid[row, column] = value;
			}
		}
	}
}
";

	private const string Casting = @"public class CastingSample
{
	public void Casts(object item, double value)
	{
		int whole = (int)value;
		long wide = whole;
		string text = item as string;
		if (item is string)
		{
			text = (string)item;
		}
		char letter = (char)65;
		System.Console.WriteLine(whole + "" "" + wide + "" "" + text + "" "" + letter);
	}
}
";

	private const string Collections = @"using System.Collections.Generic;

public class CollectionSample
{
	private List<string> items = new List<string>();
	private Dictionary<string, int> counts = new Dictionary<string, int>();

	public void Add(string item)
	{
		items.Add(item);
		if (counts.ContainsKey(item))
		{
			counts[item]++;
		}
		else
		{
			counts.Add(item, 1);
		}
	}

	public int CountOf(string item)
	{
		int count;
		return counts.TryGetValue(item, out count) ? count : 0;
	}

	public void Print()
	{
		foreach (string item in items)
		{
			System.Console.WriteLine(item);
		}
	}
}
";

	private const string ConditionalCompilation = @"#define TRACE_CALLS

public class ConditionalSample
{
	public void Run()
	{
#if TRACE_CALLS
		System.Console.WriteLine(""Run called"");
#else
		System.Console.WriteLine(""Tracing is off"");
#endif
#if DEBUG && !RELEASE
		System.Console.WriteLine(""Debug build"");
#endif
	}
}
";

	private const string Enums = @"public enum Color
{
	Red,
	Green = 5,
	Blue
}

[System.Flags]
public enum Access
{
	None = 0,
	Read = 1,
	Write = 2,
	ReadWrite = Read | Write
}

public class EnumSample
{
	public string Describe(Color color, Access access)
	{
		if (color == Color.Green && (access & Access.Write) != 0)
		{
			return ""green and writable"";
		}
		return color.ToString();
	}
}
";

	private const string EventsAndDelegates = @"public delegate void ChangedHandler(object sender, int newValue);

public class Counter
{
	private int value;

	public event ChangedHandler Changed;

	public void Increment()
	{
		value++;
		if (Changed != null)
		{
			Changed(this, value);
		}
	}
}

public class Listener
{
	public void Watch(Counter counter)
	{
		counter.Changed += OnChanged;
	}

	private void OnChanged(object sender, int newValue)
	{
		System.Console.WriteLine(""The value is now "" + newValue);
	}
}
";

	private const string Inheritance = @"public abstract class Shape
{
	public abstract double Area();

	public virtual string Name()
	{
		return ""shape"";
	}
}

public class Circle : Shape
{
	private double radius;

	public Circle(double radius)
	{
		this.radius = radius;
	}

	public override double Area()
	{
		return System.Math.PI * radius * radius;
	}

	public override string Name()
	{
		return ""circle, a "" + base.Name();
	}
}
";

	private const string GenericClasses = @"public class Pair<TFirst, TSecond>
{
	private TFirst first;
	private TSecond second;

	public Pair(TFirst first, TSecond second)
	{
		this.first = first;
		this.second = second;
	}

	public TFirst First()
	{
		return first;
	}

	public TSecond Second()
	{
		return second;
	}
}

public class Stack<T> where T : class
{
	private System.Collections.Generic.List<T> items = new System.Collections.Generic.List<T>();

	public void Push(T item)
	{
		items.Add(item);
	}

	public T Pop()
	{
		T item = items[items.Count - 1];
		items.RemoveAt(items.Count - 1);
		return item;
	}
}
";

	private const string GenericMethods = @"public class GenericMethodSample
{
	public static void Swap<T>(ref T left, ref T right)
	{
		T temp = left;
		left = right;
		right = temp;
	}

	public static T Largest<T>(T first, T second) where T : System.IComparable<T>
	{
		return first.CompareTo(second) >= 0 ? first : second;
	}

	public void Use()
	{
		int a = 1;
		int b = 2;
		Swap<int>(ref a, ref b);
		string larger = Largest(""apple"", ""pear"");
	}
}
";

	private const string Interfaces = @"public interface IShape
{
	double Area();
	string Name { get; }
}

public class Square : IShape, System.IDisposable
{
	private double side;

	public Square(double side)
	{
		this.side = side;
	}

	public double Area()
	{
		return side * side;
	}

	public string Name
	{
		get
		{
			return ""square"";
		}
	}

	public void Dispose()
	{
	}
}
";

	private const string OperatorOverloading = @"public class Vector
{
	public double X;
	public double Y;

	public Vector(double x, double y)
	{
		X = x;
		Y = y;
	}

	public static Vector operator +(Vector left, Vector right)
	{
		return new Vector(left.X + right.X, left.Y + right.Y);
	}

	public static Vector operator *(Vector vector, double factor)
	{
		return new Vector(vector.X * factor, vector.Y * factor);
	}

	public static bool operator ==(Vector left, Vector right)
	{
		return left.X == right.X && left.Y == right.Y;
	}

	public static bool operator !=(Vector left, Vector right)
	{
		return !(left == right);
	}
}
";

	private const string Properties = @"public class Person
{
	private string name = """";
	private int age;

	public string Name
	{
		get
		{
			return name;
		}
		set
		{
			name = value;
		}
	}

	public int Age
	{
		get
		{
			return age;
		}
		private set
		{
			age = value;
		}
	}

	public bool IsAdult
	{
		get
		{
			return age >= 18;
		}
	}

	public static int Count { get; set; }
}
";

	private const string TryCatchFinally = @"public class ExceptionSample
{
	public int Parse(string text)
	{
		int result = 0;
		try
		{
			result = int.Parse(text);
		}
		catch (System.FormatException ex)
		{
			System.Console.WriteLine(""Not a number: "" + ex.Message);
		}
		catch (System.Exception)
		{
			throw;
		}
		finally
		{
			System.Console.WriteLine(""Done"");
		}
		return result;
	}
}
";

	private const string VariableDeclarations = @"public class VariableSample
{
	private const int Limit = 10;
	private static readonly string Greeting = ""Hello"";
	private int counter = 0;

	public void Declare()
	{
		int a = 1, b = 2;
		double ratio = 0.5;
		bool done = false;
		char letter = 'x';
		string text = Greeting + "" world"";
		object boxed = a;
		var sum = a + b;
		long big = 1234567890123L;
		System.Console.WriteLine(text + sum + ratio + done + letter + boxed + big + counter + Limit);
	}
}
";
}
