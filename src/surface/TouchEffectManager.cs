using kairo.unity.ui;
using kairo.unity.util;
using kairo.unity.surface;
using kairo.common.cfg;

namespace surface
{
	
	/// <summary>
	/// TouchEffectを管理するマネージャクラス
	/// </summary>
	public class TouchEffectManager
	{
		
		/// <summary>
		/// Created on the first GetInstance call and never replaced.
		/// </summary>
		internal static TouchEffectManager instance_;
		
		public FastVector<TouchEffect> effects 
            = new FastVector<TouchEffect>();

		/// <summary>
		/// Pool of every TouchEffect that AddEffect has created. It only grows, and entries not in
		/// effects are reused.
		/// </summary>
		private FastVector<TouchEffect> effectsBuffer_ 
            = new FastVector<TouchEffect>();
		
		private TouchEffectManager()
		{
		}

		/// <summary>
		/// このクラスのインスタンスを取得する
		/// </summary>
		/// <returns></returns>
		public static TouchEffectManager GetInstance()
		{
			if (instance_ != null) {
				return instance_;
			}
			
			instance_ = new TouchEffectManager();
			return instance_;
		}
		
		/// <summary>
		/// エフェクトを新規追加する
		/// </summary>
		/// <param name="">
		/// A <see cref="TouchEffect"/>
		/// </param>
		public void Add(TouchEffect effect)
		{
			// Effects added here directly are not in the pool, so AddEffect never reuses them.
			effects.Add(effect);
		}
		
		/// <summary>
		/// エフェクトを動かす
		/// エフェクトクラスが完了通知をしたらリストから削除
		/// </summary>
		public void Frame()
		{
			// Walks backwards so that removing index i does not shift the entries still to visit.
			for(int i = effects.Size() - 1; i >= 0; i--)
			{
				bool result = effects.ElementAt(i).Frame();
				if(result)
				{
					effects.RemoveElementAt(i);
				}
			}
		}
		
		/// <summary>
		/// 全てのエフェクトを描画する
		/// </summary>
		/// <param name="">
		/// A <see cref="Graphics"/>
		/// </param>
		public void Draw(Graphics g)
		{
            // Drawn in list order, so later effects draw over earlier ones. An exception from one
            // effect is swallowed, and logged only when Config.PRINT is set, so the rest still
            // draw.
            for (int i = 0; i < effects.Size(); i++)
            {
                try
                {
                    effects.ElementAt(i).Draw(g);
                }
                catch (System.Exception e)
                {
                    if (Config.PRINT)
                    {
                        Log.Info(e);
                    }
                }
			}
		}
		
		/// <summary>
		/// 全てのエフェクトを削除
		/// </summary>
		public void Clear()
		{
			// Backwards for the same reason as Frame.
			for(int i = effects.Size() - 1; i >= 0; i--)
			{
				RemoveEffect(i);
			}
			
			effects.RemoveAllElementsKeep();
		}
		
		/// <summary>
		/// エフェクトを削除
		/// </summary>
		/// <param name="">
		/// A <see cref="TouchEffect"/>
		/// </param>
		public void RemoveEffect(TouchEffect effect)
		{		
			effects.RemoveElement(effect);
		}
		
		/// <summary>
		/// エフェクトをindexで削除
		/// </summary>
		/// <param name="">
		/// A <see cref="System.Int32"/>
		/// </param>
		public void RemoveEffect(int index)
		{		
			effects.RemoveElementAt(index);
		}
		
		/// <summary>
		/// SurfaceBaseで削除
		/// </summary>
		/// <param name="">
		/// A <see cref="SurfaceBase"/>
		/// </param>
		public void RemoveSurface(SurfaceBase surface)
		{
			for(int i = effects.Size() - 1; i >= 0; i--)
			{
				if(effects.ElementAt(i).surface_ == surface)
				{
					RemoveEffect(i);
				}
			}
		}
		
		/// <summary>
		/// IDで削除
		/// </summary>
		/// <param name="">
		/// A <see cref="System.Int32"/>
		/// </param>
		public void RemoveId(int id)
		{
			for(int i = effects.Size() - 1; i >= 0; i--)
			{
				if(effects.ElementAt(i).id_ == id)
				{
					RemoveEffect(i);
				}
			}
		}
		
		/// <summary>
		/// ComponentIDで削除
		/// </summary>
		/// <param name="">
		/// A <see cref="SurfaceBase"/>
		/// </param>
		/// <param name="">
		/// A <see cref="System.Int32"/>
		/// </param>
		public void RemoveComponentId(SurfaceBase surface, int componentId)
		{
			for (int i = effects.Size() - 1; i >= 0; i--)
			{
				TouchEffect effect =  effects.ElementAt(i);
				if ( (effect.surface_ == surface) && 
					(TouchComponent.GetId(effect.key_) == componentId) )
				{
					RemoveEffect(i);
				}
			}
		}
		
		/// <summary>
		/// ComponentKeyで削除
		/// </summary>
		/// <param name="">
		/// A <see cref="SurfaceBase"/>
		/// </param>
		/// <param name="">
		/// A <see cref="System.Int32"/>
		/// </param>
		public void RemoveComponentKey(SurfaceBase surface, long componentKey)
		{
			for (int i = effects.Size() - 1; i >= 0; i--)
			{
				TouchEffect effect =  effects.ElementAt(i);
				// Effects made without a component have key 0, so passing 0 removes all of those
				// on the surface.
				if ( (effect.surface_ == surface) && 
					(effect.key_ == componentKey) )
				{
					RemoveEffect(i);
				}
			}
		}
		
		/// <summary>
		/// エフェクトエネミー情報を指定して追加する
		/// </summary>
		/// <param name="">
		/// A <see cref="SurfaceBase"/>
		/// </param>
		/// <param name="">
		/// A <see cref="System.Int32"/>
		/// </param>
		/// <param name="">
		/// A <see cref="System.Int32"/>
		/// </param>
		/// <param name="">
		/// A <see cref="System.Int32"/>
		/// </param>
		/// <returns>
		/// A <see cref="TouchEffect"/>
		/// </returns>
		public TouchEffect AddEffect(
			SurfaceBase surface, 
			int id, 
			float x, 
			float y, 
			TouchComponent component)
		{
			return this.AddEffect(surface, id, x, y, component, null);
		}
		
		/// <summary>
		/// エフェクトエネミー情報を指定して追加する
		/// </summary>
		/// <param name="">
		/// A <see cref="SurfaceBase"/>
		/// </param>
		/// <param name="">
		/// A <see cref="System.Int32"/>
		/// </param>
		/// <param name="">
		/// A <see cref="System.Int32"/>
		/// </param>
		/// <param name="">
		/// A <see cref="System.Int32"/>
		/// </param>
		/// <returns>
		/// A <see cref="TouchEffect"/>
		/// </returns>
		public TouchEffect AddEffect(
			SurfaceBase surface, 
			int id, 
			float x, 
			float y, 
			TouchComponent component, 
			object arg)
		{
			TouchEffect effect = null;
			// Reuses the first pooled effect that is not active. Contains is linear, so this
			// search costs pooled × active. A reference returned earlier may be reinitialised here
			// once its effect has been removed, so callers must not keep using it after removal.
			for (int i = 0; i < effectsBuffer_.Size(); i++)
			{
				TouchEffect preEffect = effectsBuffer_.ElementAt(i);
				if (effects.Contains(preEffect))
				{
					continue;
				}
				effect = preEffect;
				break;
			}
			
			if (effect == null)
			{
				effectsBuffer_.Add(effect = new TouchEffect());
			}

			// Init resets every field, so nothing from the previous use carries over.
			effect.Init(surface, id, x, y, component, arg);
			
			this.Add(effect);
			
			return effect;
		}
	}
}
