/*
 * Wraps a chip model, an animation frame and a parent grid position, and reaches model data
 * through one AppData instance shared by all objects.
 */
using main;
using data;

namespace game
{
	public class ModelObject
	{
		private static AppData apdat_;
		public ChipModel model_;
		public int frame_;
		public int parentXi_, parentYi_;

		public Building building_;
		public Building structBuilding_;

		public ModelObject()
		{
			Init();
		}


		public ModelObject(ChipModel model)
		{
			Init();
			model_ = model;
		}

		public ModelObject(ChipModel model, int frame) 
		{
			Init();
			model_ = model;
			frame_ = frame;
		}

		public ModelObject(int modelId, int frame, int parentXi, int parentYi)
		{
			Init();
			model_ = apdat_.chipModels_[modelId];
			frame_ = frame;
			parentXi_ = parentXi;
			parentYi_ = parentYi;
		}


		/// <summary>
		/// Every constructor runs this first, so parentXi_ is -1 unless the four-argument
		/// constructor overwrites it.
		/// </summary>
		private void Init()
		{
			if (apdat_ == null) {
				apdat_ = AppData.GetInstance();
			}

			parentXi_ = -1;
		}

		/// <summary>
		/// Returns -1 when no model is attached.
		/// </summary>
		public int GetModelId()
		{
			if (model_ != null) {
				return model_.id_;
			}
			return -1;
		}
	}
}
