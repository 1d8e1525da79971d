/*
 * Extends a billing item with a list of ConsumeInfo records that are saved and loaded after the
 * base item fields. MyBilling.Load later collects these lists into one sorted list.
 */
using kairo.unity.util;
namespace system.billing {
	using system.billing.ui;
	using system.billing.util;
	using kairo.unity.util;
	
	class MyBillingItem : BillingItem {
		
		public java.util.Vector<ConsumeInfo> infoList_ = new java.util.Vector<ConsumeInfo>();
		
		public MyBillingItem() : base() {
		}
		
		/// <summary>
		/// Reads a count, then that many ConsumeInfo records. It must mirror Serialize's order:
		/// base fields, count, then records.
		/// </summary>
		public override void Deserialize(java.io.InputStream stream) {
			base.Deserialize(stream);
			int infoL = StreamUtil.ReadInt(stream);
			this.infoList_ = new java.util.Vector<ConsumeInfo>();
			for(int i = 0; i < infoL; i++) {
				ConsumeInfo info = new ConsumeInfo(this, 0, 0);
				info.Deserialize(stream);
				this.infoList_.AddElement(info);
			}
		}
		
		public override void Serialize(java.io.OutputStream os) {
			base.Serialize(os);
			StreamUtil.WriteInt(os, this.infoList_.Size());
			for(int i = 0; i < infoList_.Size(); i++) {
				this.infoList_.ElementAt(i).Serialize(os);
			}
		}
	}
}
