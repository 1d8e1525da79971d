/*
 * Queues effects by appending one int array per call to the caller's java.util.Vector, in call
 * order. Every array starts with a kind code unique to its method, then 0, wait, x and y. Any
 * further arguments follow in parameter order, giving five to eight entries, so the first entry
 * fixes the layout of the rest.
 */
using kairo.unity.ui;
using kairo.unity.sound;

namespace main
{
	public partial class AppData : SaveRecorder
	{
		
		/// <summary>
		/// Example: x=5, y=8, value=120, sebId=3, wait=2 gives {14,0,2,5,8,120,3}.
		/// </summary>
		public void AddEffectDamageCritical(java.util.Vector effects ,int x ,int y ,int value ,int sebId ,int wait){
			effects.AddElement(new int[]{14 ,0 ,wait ,x ,y ,value ,sebId });
		}
		
		/// <summary>
		/// This has the same seven-entry shape as the critical entry above; only kind code 12 tells
		/// them apart.
		/// </summary>
		public void AddEffectKaihuku(java.util.Vector effects ,int x ,int y ,int value ,int sebId ,int wait){
			effects.AddElement(new int[]{12 ,0 ,wait ,x ,y ,value ,sebId });
		}
		
		public void AddEffectGuard(java.util.Vector effects ,int x ,int y ,int wait){
			effects.AddElement(new int[]{13 ,0 ,wait ,x ,y });
		}
		
		public void AddEffectStar(java.util.Vector effects ,int x ,int y ,int wait){
			effects.AddElement(new int[]{16 ,0 ,wait ,x ,y });
		}
		public void AddEffectBuild(java.util.Vector effects ,int x ,int y ,int wnum ,int hnum ,int wait){
			effects.AddElement(new int[]{17 ,0 ,wait ,x ,y ,wnum ,hnum });
		}
		public void AddEffectVisitTime(java.util.Vector effects ,int x ,int y ,int second ,int wait){
			effects.AddElement(new int[]{18 ,0 ,wait ,x ,y ,second });
		}
		public void AddEffectCombination(java.util.Vector effects ,int x ,int y ,int para ,int value ,int wait){
			effects.AddElement(new int[]{19 ,0 ,wait ,x ,y ,para ,value });
		}
		/// <summary>
		/// This is the longest layout, at eight entries, with limit, xi and yi after the position.
		/// </summary>
		public void AddEffectFindCombination(java.util.Vector effects ,int x ,int y ,int limit ,int xi ,int yi ,int wait){
			effects.AddElement(new int[]{20 ,0 ,wait ,x ,y ,limit ,xi ,yi });
		}
		/// <summary>
		/// Kind 22 here and 21 in the next method show that codes do not follow method order.
		/// </summary>
		public void AddEffectChipBonus(java.util.Vector effects ,int x ,int y ,int para ,int value ,int wait){
			effects.AddElement(new int[]{22 ,0 ,wait ,x ,y ,para ,value });
		}
		public void AddEffectFindChipBonus(java.util.Vector effects ,int x ,int y ,int wait){
			effects.AddElement(new int[]{21 ,0 ,wait ,x ,y });
		}
		public void AddEffectSyumi(java.util.Vector effects ,int x ,int y ,int id ,int wait){
			effects.AddElement(new int[]{23 ,0 ,wait ,x ,y ,id });
		}
		public void AddEffectHenshin(java.util.Vector effects ,int cx ,int cy ,int scale ,int wait){
			effects.AddElement(new int[]{24 ,0 ,wait ,cx ,cy ,scale });
		}
		/// <summary>
		/// The start point fx, fy takes the usual x and y slots, followed by the end point and
		/// sozaiId.
		/// </summary>
		public void AddEffectGetObject(java.util.Vector effects ,int fx ,int fy ,int ex ,int ey ,int sozaiId ,int wait){
			effects.AddElement(new int[]{25 ,0 ,wait ,fx ,fy ,ex ,ey ,sozaiId });
		}
		public void AddEffectCombo(java.util.Vector effects ,int x ,int y ,int num ,int wait){
			effects.AddElement(new int[]{26 ,0 ,wait ,x ,y ,num });
		}
		public void AddEffectTaihou004(java.util.Vector effects ,int x ,int y ,int wait){
			effects.AddElement(new int[]{27 ,0 ,wait ,x ,y });
		}
		
	} 
} 
