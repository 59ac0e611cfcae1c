// Stand-in for the SimpleJSON add-on: a node that holds an int. A node never set reads 0.
namespace SimpleJSON
{
	public class JSONNode
	{
		public virtual int AsInt { get { return 0; } }
	}

	public class JSONData : JSONNode
	{
		readonly int value;

		public JSONData(int value) { this.value = value; }

		public override int AsInt { get { return value; } }
	}
}
