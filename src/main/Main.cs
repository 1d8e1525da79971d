using System;
using UnityEngine;
using kairo.unity.ui;
using form;
using kairo.unity.sound;

namespace main
{
	// Unity のシーンに置かれる MonoBehaviour: ゲームを起動し、毎フレーム更新・描画・入力を回す
	public class Main : MonoBehaviour
	{
		// 向き (Map/Human の方向番号)
		public const int KEY_UP = 0;
		public const int KEY_RIGHT = 1;
		public const int KEY_DOWN = 2;
		public const int KEY_LEFT = 3;

		private static Main instance_;
		private AppData apdat_;
		private FormManager formMan_;

		public static Main GetInstance()
		{
			return instance_;
		}

		public void Start()
		{
			instance_ = this;
			apdat_ = AppData.GetInstance();
			formMan_ = FormManager.GetInstance();
			formMan_.Push(apdat_.frmBoot_);
		}

		public void Update()
		{
			Canvas.GetInstance().HostFrame();
			formMan_.Update();
			if (system.KairoService.GetInstance().IsInit()) system.KairoService.GetInstance().Update();
		}

		public void OnPostRender()
		{
			Graphics.BeginFrame();
			formMan_.DrawAllForms();
		}

		// ジングルを鳴らす間 BGM をフェードアウトする
		public static void SetJingle(Sound jingle, int fadeFrames)
		{
			SoundPlayer.GetInstance().SetJingle(jingle, fadeFrames);
		}
	}
}
