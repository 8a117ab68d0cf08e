// Stand-in for the old engine's component shortcuts (rigidbody2D, rigidbody) on Component and GameObject.
namespace UnityEngine
{
	public partial class Component
	{
		public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
	}

	public sealed partial class GameObject
	{
		public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
	}
}
