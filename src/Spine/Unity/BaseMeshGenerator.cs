using UnityEngine;

namespace Spine.Unity {
	/// <summary>Holds buffers for vertex positions, UV, and vertex colors used in mesh generation.</summary>
	public struct MeshGeneratorBuffers {
		/// <summary>
		/// Number of valid vertices; the buffers can be longer, so read only up to this count.
		/// </summary>
		public int vertexCount;
		/// <summary>
		/// Vertex, UV and color buffers are indexed alike, one entry per vertex.
		/// </summary>
		public Vector3[] vertexBuffer;
		public Vector2[] uvBuffer;
		public Color32[] colorBuffer;

		/// <summary>
		/// The generator that owns these buffers, for hooks that need more than the raw arrays.
		/// </summary>
		public MeshGenerator meshGenerator;
	}

	/// <summary>Provides a delegate to hook into mesh buffer generation.</summary>
	/// <param name="buffers">A struct that contains a reference to the mesh generator and its buffers.</param>
	public delegate void MeshGeneratorDelegate(MeshGeneratorBuffers buffers);
}
