// Stand-in for the renderer: the mesh batcher of a Graphics; keeps the depth layer set.
namespace kairo.unity.graphics
{
	public class MeshManager
	{
		int depthLayer_;

		public void SetDepthLayer(int layer) { depthLayer_ = layer; }
		public int GetDepthLayer() { return depthLayer_; }
	}
}
