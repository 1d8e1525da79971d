/*
 * Runs one takeover battle between the own company and a target company, advanced one frame at a
 * time by Update. Each frame moves assets into spendable funds for both sides, lets the enemy
 * decide whether to use a skill or queue a share purchase, and animates queued purchases. Each
 * queued purchase removes one share from the shared targetGauge_ and charges the price recorded
 * for it. MyKounyuu and EnemyKounyuu queue purchases, cap them by the shares the other side has
 * already queued, and raise the share price through UpdateKabuka. Active skills feed speed and
 * lot-size bonuses back into Update and GetKounyuuSuu, and either side wins on reaching 50 percent
 * ownership.
 */
using System;
using kairo.unity;
using kairo.unity.ui;
using kairo.unity.util;
using main;
using data;
using form;
using java.util;

namespace game
{
	public class BaisyuuCtrl
	{
		/// <summary>
		/// Shared across instances; the constructor fills it from AppData.GetInstance only while it
		/// is still null.
		/// </summary>
		public static AppData	apdat_;

	    public data.CompanyData target_;
		public data.CompanyData own_;
		/// <summary>
		/// Incremented at the start of every Update, so the first call sees 1; frames 1 to 19 form
		/// the opening rush, and later actions key off multiples of 20 and of target_.pace_.
		/// </summary>
		public int	frame_;

		/// <summary>
		/// Update does its work only while this equals STATE_NORMAL.
		/// </summary>
		public int state_;
		public const int STATE_NORMAL = 0;

		// target
		public int targetKabuka_;
		public int targetKabusuu_;
		/// <summary>
		/// Remaining unbought target shares, kept as rows of five cells that start at
		/// BASE_KABU_NUM50 each; the own side takes from the right end of the top non-empty row,
		/// the enemy from the left end.
		/// </summary>
		public int[][] targetGauge_;

		// enemy
		public int enemyShisan_;
		public int enemyShikin_;
		public int enemyKabusuu_;
		/// <summary>
		/// Counts AI turns on which the enemy did nothing; once it exceeds target_.seed_, the next
		/// turn acts and asks for the full high rating.
		/// </summary>
		public int enemyKounyuuCounter_;
		public string enemyFukidashi_;
		public int enemyFukidashiFrame_;
		public int enemyFrame_;
		public Human enemyHuman_;


		// my
		public int myShisan_;
		public int myShikin_;
		public int myKabusuu_;
		public int kounyuusuu_;
		public string myFukidashi_;
		public int myFukidashiFrame_;
		public int myOldShisan_;
		public int myFrame_;
 
		// kounyuu list
		public Vector<int[]> enemyKounyuu_;
		/// <summary>
		/// Queued single-share purchase records, each an int array indexed by the KOUNYUU_
		/// constants below.
		/// </summary>
		public Vector<int[]> myKounyuu_;
		public const int KOUNYUU_FRAME = 0;
		public const int KOUNYUU_WAIT = 1;
		/// <summary>
		/// INDEX holds the gauge row and INDEX+1 the column of the cell taken; both start at -1
		/// until the record's first animated frame finds a cell.
		/// </summary>
		public const int KOUNYUU_INDEX = 2;
		public const int KOUNYUU_FX = 3;
		public const int KOUNYUU_FY = 4;
		/// <summary>
		/// The queue methods store the side's ownership percent s, counting earlier queued records,
		/// as s/20 in TX and (s%20)*2 in TY.
		/// </summary>
		public const int KOUNYUU_TX = 5;
		public const int KOUNYUU_TY = 6;
		/// <summary>
		/// Price per share fixed when the record is queued and charged on the record's first
		/// animated frame.
		/// </summary>
		public const int KOUNYUU_KAKAKU= 7;
		public const int KOUNYUU_END = 8;

		// skill list
		public Vector<int[]> enemySkill_;
		public Vector<int[]> mySkill_;
		/// <summary>
		/// Skill records are {skill id, effect value, frames left}, as built by UseMySkill and
		/// UseEnemySkill.
		/// </summary>
		public const int SKILL_ID = 0;
		public const int SKILL_VALUE = 1;
		public const int SKILL_FRAME = 2;
		public const int SKILL_END = 3;


		// result
		public long money_;


		// etc
		public bool enemy_kyousei_buy_;
		/// <summary>
		/// AI turns to wait before another random enemy skill; set to pace_ * 5 after each skill
		/// request.
		/// </summary>
		public int enemySkillWait_;
		/// <summary>
		/// Frames before the enemy AI may act again; held at WAIT_TIME during the opening rush and
		/// while enemy purchases are queued.
		/// </summary>
		public int forceWait_;

		// animation
		public int kabukaPre_;
		/// <summary>
		/// Pre/Aft/Frame triples give the start value, end value and frames left for animated
		/// number displays; Update counts each Frame down to zero.
		/// </summary>
		public int kabukaAft_;
		public int kabukaFrame_;
		public int enemyShisanPre_;
		public int enemyShisanAft_;
		public int enemyShisanFrame_;
		public int myShisanPre_;
		public int myShisanAft_;
		public int myShisanFrame_;
		public int enemyShikinPre_;
		public int enemyShikinAft_;
		public int enemyShikinFrame_;
		public int myShikinPre_;
		public int myShikinAft_;
		public int myShikinFrame_;


		public int WAIT_TIME = 20;

		/// <summary>
		/// Base lot sizes, multiplied by GetKounyuuBairitsu in GetKounyuuSuu.
		/// </summary>
		private static readonly int[] KOUNYUU_SUU = new int[]{5, 25, 50, 100};

		/// <summary>
		/// Shares per full gauge cell, and also the ownership percent that wins.
		/// </summary>
		public const int BASE_KABU_NUM50 = 50;


		//--------------------------------------------------
		// コンストラクタ
		//--------------------------------------------------
		public BaisyuuCtrl(CompanyData target)
		{
			if (apdat_ == null)
			{
				apdat_ = AppData.GetInstance();
			}
			money_ = apdat_.GetMoney();
		    target_ = target;

			targetKabuka_ = target_.kabuka_; // 企業の株価
			targetKabusuu_ = target_.kabusuu_; // 企業の株数
			enemyShisan_ = target_.GetEnemyShisan(); // 企業の資産
			enemyShikin_ = 0;
			own_ = apdat_.companyData_[0]; // 自身の会社
			myShisan_ = own_.GetShisan(); // 自身の資産

			myShikin_ = 0;
			myOldShisan_ = own_.GetShisan();
			// Builds kabusuu/250 + 1 rows of five cells, and every row except the last gets 50
			// shares per cell. For 1000 shares that is 5 rows, 4 of them filled, so the gauge
			// holds 1000 shares and the last row stays empty.
			targetGauge_ = JTool.MakeArray<int[][]>(new int[]{(targetKabusuu_ / 250) + 1,  5});
			for (int i = 0; i < targetGauge_.Length - 1; i++)
			{
				for (int j = 0; j < targetGauge_[i].Length; j++)
				{
					targetGauge_[i][j] = BASE_KABU_NUM50;
				}
			}
			enemyKounyuu_ = new Vector<int[]>();
			myKounyuu_ = new Vector<int[]>();
			enemySkill_ = new Vector<int[]>();
			mySkill_ = new Vector<int[]>();


				SetEnemyFukidashi(Language.LT ("ｽﾀｰﾄﾀﾞｯｼｭ!", string.Empty), 20); // 吹き出し
			SetMyFukidashi(Language.LT ("ｽﾀｰﾄﾀﾞｯｼｭ!", string.Empty), 20); // 吹き出し
			enemyHuman_ = new Human(1, 10);

			enemyHuman_.gender_ = AppData.Random(2);
			enemyHuman_.RandomCloth();
		}

		public int GetKounyuuKinngaku(int num)
		{
			// Cost at the current price, which UpdateKabuka raises after each queued lot.
			return targetKabuka_ * num;
		}

		public SubForm Update()
		{
			SubForm ret = null;
			// Wraps to 0 instead of reaching int.MaxValue.
			frame_ = (frame_ + 1) % int.MaxValue;
			if (state_ == STATE_NORMAL)
			{
				if (kabukaFrame_ > 0)
				{
					kabukaFrame_--;
				}
				if (enemyShisanFrame_ > 0)
				{
					enemyShisanFrame_--;
				}
				if (myShisanFrame_ > 0)
				{
					myShisanFrame_--;
				}
				if (enemyShikinFrame_ > 0)
				{
					enemyShikinFrame_--;
				}
				if (myShikinFrame_ > 0)
				{
					myShikinFrame_--;
				}
				// Transfer speed for each side: base speed plus the type-2 skill bonus.
				int s1 = target_.GetEnemySpeed() + GetSkillKoukaValue(enemySkill_, 2, true);
				int s2 = own_.GetSpeed() + GetSkillKoukaValue(mySkill_, 2, false);

				// During the rush, half the speed moves each frame with no cap at remaining
				// assets, and forceWait_ is pinned so the AI stays idle until WAIT_TIME frames
				// after the rush. With speed 40, 20 moves on each of frames 1 to 19, 380 in all.
				if (frame_ < 20)
				{
					enemyShikin_ += s1 / 2;
					enemyShisan_ -= s1 / 2;

					forceWait_ = WAIT_TIME;

					enemyShikinAft_ += s1 / 2;
					enemyShikinFrame_ = 20;
					myShikin_ += s2 / 2;
					myShisan_ -= s2 / 2;

					myShikinAft_ += s2 / 2;
					myShikinFrame_ = 20;
				}
				else if ((frame_ % 20) == 0)
				{
					int a = s1;
					if (a > enemyShisan_)
					{
						a = enemyShisan_;
					}
					enemyShikin_ += a;
					enemyShisan_ -= a;
					a = s2;
					if (a > myShisan_)
					{
						a = myShisan_;
					}
					myShikin_ += a;
					myShisan_ -= a;
				}
				if (forceWait_ > 0)
				{
					forceWait_--;
				}


				if (forceWait_ <= 0)
				{
					int[] n = GetKounyuuSuu();
					// Cost of the largest lot at the current price.
					long r = n[n.Length - 1] * targetKabuka_;
					if ((enemyShikin_ >= r) && (enemyKounyuu_.Size() == 0))
					{
						enemy_kyousei_buy_ = true;
					}

					// The AI acts on multiples of pace_, on a forced buy, or while the target's
					// GetEnemyShisan is not positive, and only while neither side holds 50
					// percent.
					if (((frame_ % target_.pace_) == 0 || enemy_kyousei_buy_) || target_.GetEnemyShisan() <= 0)
					{
						if (!IsResidentWin() && !IsEnemyWin())
						{
							if (enemySkillWait_ > 0)
							{
								enemySkillWait_--;
							}
							// skill使用判定(資産が企業の指定以下になったら)
							if (enemyShisan_ < target_.GetEnemyShisan() * 5 / 100)
							{
								// The returned SubForm carries the skill request to Update's
								// caller.
								ret = new SubForm(SubForm.TYPE_ZIGYOU_SKILL_USE);
								ret.value1_ = 5; // id
								ret.value2_ = 1;
								ret.baisyuuCtrl_ = this;
								enemySkillWait_ = target_.pace_ * 5;
							}
							else if ((AppData.Random(target_.seed_) == 0 || enemyKounyuuCounter_ > target_.seed_) || enemy_kyousei_buy_)
							{
								// A random skill is only tried on an unforced turn when
								// AppData.Random(5) returns 0 and the cooldown is over.
								if ((!enemy_kyousei_buy_ && AppData.Random(5) == 0) && enemySkillWait_ == 0)
								{
									Vector<CompanySkillData> Skilllist = GetEnemySkillList();
									CompanySkillData useSkill = Skilllist.ElementAt(AppData.Random(Skilllist.Size()));

									ret = new SubForm(SubForm.TYPE_ZIGYOU_SKILL_USE);
									ret.value1_ = useSkill.id_;
									ret.value2_ = 1;
									ret.baisyuuCtrl_ = this;
									if (useSkill.skillKouka_[1] > 0)
									{
										enemy_kyousei_buy_ = true;
									}
									enemySkillWait_ = target_.pace_ * 5;
								}
								else if (enemyKounyuu_.Size() == 0)
								{
									// l1 is the low rating plus a random part of the spread. A
									// forced buy widens the random part to the whole high rating,
									// an overdue turn takes the high rating outright, and the
									// result is then capped at the shares left.
									int t3 = target_.kounyuuHighRating_ - target_.kounyuuLowRating_;
									if (enemy_kyousei_buy_)
									{
										t3 = target_.kounyuuHighRating_;
									}
									int l1 = AppData.Random(t3);
									l1 += target_.kounyuuLowRating_;
									if (enemyKounyuuCounter_ > target_.seed_)
									{
										l1 = target_.kounyuuHighRating_;
									}

									if (l1 > targetKabusuu_)
									{
										l1 = targetKabusuu_; // 発行済み株数以下にする
									}

									int l3 = 0;
									// Lots are scanned from largest to smallest and the last hit
									// wins, so l3 is the smallest affordable lot no smaller than
									// l1. With lots {5,25,50,100}, l1 = 30 and funds for 50 but
									// not 100, l3 is 50; with l1 above 100, nothing is bought.
									for (int p = n.Length - 1; p >= 0; p--)
									{
										if (l1 <= n[p])
										{
											int j5 = GetKounyuuKinngaku(n[p]);
											if (enemyShikin_ >= j5)
											{
												l3 = n[p];
											}
										}
									}
									if (l3 > 0)
									{
										EnemyKounyuu(l3);
									}
									// Cleared even when no lot could be bought.
									enemy_kyousei_buy_ = false;

								}
								enemyKounyuuCounter_ = 0;
							}
							else
							{
								enemyKounyuuCounter_++;
							}
						}
					}
				}

				// Runs backwards so RemoveElementAt leaves unvisited indexes valid. A record with
				// wait w idles until its w-th frame, which falls through. On its first animated
				// frame it takes a gauge cell and pays, and on frame 20 it becomes an owned share.
				for (int j = myKounyuu_.Size() - 1; j >= 0; j--)
				{
					int[] x2 = myKounyuu_.ElementAt(j);
					if (x2[KOUNYUU_WAIT] > 0)
					{
						x2[KOUNYUU_WAIT]--;
						if (x2[KOUNYUU_WAIT] > 0)
						{
							continue;
						}
					}
					x2[KOUNYUU_FRAME]++;
					if (x2[KOUNYUU_FRAME] == 1)
					{
						// Own side: the first row with shares, each row scanned from its last
						// column.
						for (int h2 = 0; h2 < targetGauge_.Length; h2++)
						{
							for (int l2 = targetGauge_[h2].Length - 1; l2 >= 0; l2--)
							{
								if (targetGauge_[h2][l2] > 0)
								{
									x2[KOUNYUU_INDEX + 1] = l2;
									x2[KOUNYUU_INDEX] = h2;
									break;
								}
							}
							if (x2[KOUNYUU_INDEX] != -1)
							{
								break;
							}
						}
						if (x2[KOUNYUU_INDEX] != -1)
						{
							targetGauge_[x2[KOUNYUU_INDEX]][x2[KOUNYUU_INDEX + 1]]--;
							targetKabusuu_--;
							kounyuusuu_--;
							myShikin_ -= x2[KOUNYUU_KAKAKU];
							myShikinAft_ -= x2[KOUNYUU_KAKAKU];
							myShikinFrame_++;
						}
					}
					else if (x2[KOUNYUU_FRAME] >= 20)
					{
						myKabusuu_++;
						myKounyuu_.RemoveElementAt(j);

						if (myKounyuu_.Size() <= 0)
						{
							myShikinFrame_ = 0;
						}
					}
				}
				// Runs backwards like the own loop and pins forceWait_ while any enemy record
				// exists, so the AI resumes about WAIT_TIME frames after the queue empties.
				for (int j = enemyKounyuu_.Size() - 1; j >= 0; j--)
				{
					forceWait_ = WAIT_TIME;
					int[] x2 = enemyKounyuu_.ElementAt(j);
					if (x2[KOUNYUU_WAIT] > 0)
					{
						x2[KOUNYUU_WAIT]--;
						if (x2[KOUNYUU_WAIT] > 0)
						{
							continue;
						}
					}
					x2[KOUNYUU_FRAME]++;
					if (x2[KOUNYUU_FRAME] == 1)
					{
						for (int h2 = 0; h2 < targetGauge_.Length; h2++)
						{
							// Enemy side scans each row from column 0, the opposite end from the
							// own side.
							for (int l2 = 0; l2 < targetGauge_[h2].Length; l2++)
							{
								if (targetGauge_[h2][l2] > 0)
								{
									x2[KOUNYUU_INDEX + 1] = l2;
									x2[KOUNYUU_INDEX] = h2;
									break;
								}
							}
							if (x2[KOUNYUU_INDEX] != -1)
							{
								break;
							}
						}
						if (x2[KOUNYUU_INDEX] != -1)
						{
							targetGauge_[x2[KOUNYUU_INDEX]][x2[KOUNYUU_INDEX + 1]]--;
							targetKabusuu_--;
							enemyShikin_ -= x2[KOUNYUU_KAKAKU];
							enemyShikinAft_ -= x2[KOUNYUU_KAKAKU];
							enemyShikinFrame_++;
						}
					}
					else if (x2[KOUNYUU_FRAME] >= 20)
					{
						enemyKabusuu_++;
						enemyKounyuu_.RemoveElementAt(j);

						if (enemyKounyuu_.Size() <= 0)
						{
							enemyShikinFrame_ = 0;
						}
					}
				}

				// Skills tick down after this frame's speed bonuses were read at the top of
				// Update.
				UpdateSkill(mySkill_, false);
				UpdateSkill(enemySkill_, true);

				// A speech bubble's text is cleared when its timer reaches zero.
				if (myFukidashiFrame_ > 0)
				{
					myFukidashiFrame_--;
					if (myFukidashiFrame_ == 0)
					{
						myFukidashi_ = null;
					}
				}
				if (enemyFukidashiFrame_ > 0)
				{
					enemyFukidashiFrame_--;
					if (enemyFukidashiFrame_ == 0)
					{
						enemyFukidashi_ = null;
					}
				}
				// myFrame_ and enemyFrame_ count frames while that side has queued records and
				// reset to 0 once the queue is empty.
				if (myKounyuu_.Size() > 0)
				{
					myFrame_++;
				}
				else
				{
					myFrame_ = 0;
				}
				if (enemyKounyuu_.Size() > 0)
				{
					enemyFrame_++;
				}
				else
				{
					enemyFrame_ = 0;
				}
			}

			return ret;
		}



		public void UpdateSkill(Vector<int[]> skills, bool enemy)
		{
			int i;
			// Each record loses one frame per call and is removed once none remain; the loop runs
			// backwards so removal is index-safe.
			for (i = skills.Size() - 1; i >= 0; i--)
			{
				int[] skill = skills.ElementAt(i);
				skill[SKILL_FRAME]--;
				if (skill[SKILL_FRAME] <= 0)
				{
					skills.RemoveElementAt(i);
				}
			}
		}

		/// <summary>
		/// Sums the bonuses of active skills whose effect slot typeflag is positive. Type 2 adds a
		/// percent of base speed (speed 30, value 50 gives 15), and type 4 adds the value itself.
		/// Each matching skill adds at least 1, and other typeflags add nothing.
		/// </summary>
		public int GetSkillKoukaValue(Vector<int[]> skills, int typeflag, bool enemy)
		{
			int ans = 0;
			for (int i = skills.Size() - 1; i >= 0; i--)
			{
				int[] skill = skills.ElementAt(i);
				CompanySkillData cs = apdat_.companySkillData_[skill[SKILL_ID]];
				int j = typeflag;
				if (cs.skillKouka_[j] <= 0)
				{
					continue;
				}
				if (j == 2)
				{
					if (enemy)
					{
						int q1 = target_.GetEnemySpeed() * skill[SKILL_VALUE] / 100;
						if (q1 <= 0)
						{
							q1 = 1;
						}
						ans += q1;
					}
					else
					{
						int o1 = own_.GetSpeed() * skill[SKILL_VALUE] / 100;
						if (o1 <= 0)
						{
							o1 = 1;
						}
						ans += o1;
					}
				}
				if (j == 4)
				{
					if (enemy)
					{
						int q1 = skill[SKILL_VALUE];
						if (q1 <= 0)
						{
							q1 = 1;
						}
						ans += q1;
					}
					else
					{
						int o1 = skill[SKILL_VALUE];
						if (o1 <= 0)
						{
							o1 = 1;
						}
						ans += o1;
					}
				}
			}
			return ans;
		}

		public void EnemyKounyuu(int kabusuu)
		{
			AppData.GetInstance().PlaySe(18);
			AppData.GetInstance().PlaySe(42);

			enemyShikinPre_ = enemyShikin_;
			enemyShikinAft_ = enemyShikin_;
			enemyShikinFrame_ = 40;

			int w = apdat_.resCom_.seb[146].GetBoundingRect()[3];
			int h = apdat_.resCom_.seb[146].GetBoundingRect()[2];
			int start = enemyKounyuu_.Size();
			int totc = 0;

			// Works on a copy so the cap calculation leaves the real gauge untouched.
			int[][] BicNums50_enemy = JTool.MakeArray<int[][]>(new int[]{targetGauge_.Length, targetGauge_[0].Length});
			for (int i = 0; i < targetGauge_.Length; i++)
			{
				for (int j = 0; j < targetGauge_[i].Length; j++)
				{
					BicNums50_enemy[i][j] = targetGauge_[i][j];
					totc += targetGauge_[i][j];

				}
			}
			// Takes one share per own queued record off the copy, so j3 ends as the gauge total
			// minus that count, floored at 0. With 1000 shares and 60 queued records, at most 940
			// can be queued here.
			int memAcquisTmp = myKounyuu_.Size();
			for (int i = 0; i < BicNums50_enemy.Length; i++)
			{
				for (int j = BicNums50_enemy[i].Length - 1; j >= 0; j--)
				{
					if (BicNums50_enemy[i][j] == 0)
					{
						continue;
					}
					if (memAcquisTmp >= BicNums50_enemy[i][j])
					{
						memAcquisTmp -= BicNums50_enemy[i][j];
						BicNums50_enemy[i][j] = 0;
					}
					else
					{
						BicNums50_enemy[i][j] -= memAcquisTmp;
						memAcquisTmp = 0;
					}
					if (memAcquisTmp == 0)
					{
						break;
					}
				}
				if (memAcquisTmp == 0)
				{
					break;
				}
			}



			int j3 = 0;
			for (int i = 0; i < BicNums50_enemy.Length; i++)
			{
				for (int j = BicNums50_enemy[i].Length - 1; j >= 0; j--)
				{
					if (BicNums50_enemy[i][j] > 0)
					{
						j3 += BicNums50_enemy[i][j];
					}
				}
			}
			if (kabusuu > j3)
			{
				kabusuu = j3;
			}

			for (int p = 0; p < kabusuu; p++)
			{
				int q = -1;
				int r = -1;
				// s is the enemy's percent counting earlier queued records: with 100 owned, start
				// 0 and 1000 total, s is 10, so TX is 0 and TY is 20.
				int s = ((enemyKabusuu_ + start) * 100) / target_.kabusuu_;
				int t = -1;

				int[] x = new int[8];
				x[KOUNYUU_FRAME] = 0;
				// Waiting by queue position staggers the shares one frame apart.
				x[KOUNYUU_WAIT] = start;
				x[KOUNYUU_INDEX] = q;
				x[KOUNYUU_INDEX + 1] = r;
				x[KOUNYUU_INDEX + 2] = t;
				x[KOUNYUU_INDEX + 3] = s / 20;
				x[KOUNYUU_INDEX + 3 + 1] = (s % 20) * 2;
				x[KOUNYUU_KAKAKU] = targetKabuka_;

				enemyKounyuu_.AddElement(x);
				start++;
				// The funds preview drops as each share is queued, before Update charges the real
				// funds.
				enemyShikinAft_ -= targetKabuka_;
				enemyShikinFrame_ += 4;
			}
			// All records of the lot were priced before the raise, so the whole lot pays the old
			// price.
			UpdateKabuka(kabusuu);
		}

		/// <summary>
		/// Own-side counterpart of EnemyKounyuu; its cap subtracts the enemy queue, and its funds
		/// preview is only adjusted later in Update.
		/// </summary>
		public void MyKounyuu(int kabusuu)
		{
			AppData.GetInstance().PlaySe(18);
			AppData.GetInstance().PlaySe(41);

			myShikinPre_ = myShikin_;
			myShikinAft_ = myShikin_;
			myShikinFrame_ = 40;

			int w = apdat_.resCom_.seb[146].GetBoundingRect()[3];
			int h = apdat_.resCom_.seb[146].GetBoundingRect()[2];
			
			int start = myKounyuu_.Size();

			int[][] BicNums50_my = JTool.MakeArray<int[][]>(new int[]{targetGauge_.Length, targetGauge_[0].Length});
			for (int i = 0; i < targetGauge_.Length; i++)
			{
				for (int j = 0; j < targetGauge_[i].Length; j++)
				{
					BicNums50_my[i][j] = targetGauge_[i][j];

				}
			}
			int memAcquisTmp = enemyKounyuu_.Size();
			for (int i = 0; i < BicNums50_my.Length; i++)
			{
				for (int j = BicNums50_my[i].Length - 1; j >= 0; j--)
				{
					if (BicNums50_my[i][j] == 0)
					{
						continue;
					}
					if (memAcquisTmp >= BicNums50_my[i][j])
					{
						memAcquisTmp -= BicNums50_my[i][j];
						BicNums50_my[i][j] = 0;
					}
					else
					{
						BicNums50_my[i][j] -= memAcquisTmp;
						memAcquisTmp = 0;
					}
					if (memAcquisTmp == 0)
					{
						break;
					}
				}
				if (memAcquisTmp == 0)
				{
					break;
				}
			}

			int j3 = 0;
			for (int i = 0; i < BicNums50_my.Length; i++)
			{
				for (int j = BicNums50_my[i].Length - 1; j >= 0; j--)
				{
					if (BicNums50_my[i][j] > 0)
					{
						j3 += BicNums50_my[i][j];
					}

				}
			}
			if (kabusuu > j3)
			{
				kabusuu = j3;
			}


			for (int o = 0; o < kabusuu; o++)
			{
				int p = -1;
				int q = -1;
				// Same percent as s in EnemyKounyuu, using own holdings.
				int r = ((myKabusuu_ + start) * 100) / target_.kabusuu_;
							
				int s = -1;


				int[] x = new int[8];
				x[KOUNYUU_FRAME] = 0;
				x[KOUNYUU_WAIT] = start;
				x[KOUNYUU_INDEX] = p;
				x[KOUNYUU_INDEX + 1] = q;
				x[KOUNYUU_INDEX + 2] = s;
				x[KOUNYUU_INDEX + 3] = r / 20;
				x[KOUNYUU_INDEX + 3 + 1] = (r % 20) * 2;
				x[KOUNYUU_KAKAKU] = targetKabuka_;

				myKounyuu_.AddElement(x);
				start++;
			}
			UpdateKabuka(kabusuu);
		}

		/// <summary>
		/// The raise is twice the integer percent bought. Buying 50 of 1000 gives 5, then 10, so a
		/// price of 200 becomes 220; buying 5 of 1000 gives 0 and leaves the price unchanged.
		/// </summary>
		public void UpdateKabuka(int kabusuu)
		{
			int br = (kabusuu * 100) / target_.kabusuu_;
			br = (br * 200) / 100;
			kabukaPre_ = targetKabuka_;
			targetKabuka_ += ((targetKabuka_ * br) / 100);
			kabukaAft_ = targetKabuka_;
			kabukaFrame_ = 40;
		}

		/// <summary>
		/// Draws five segments covering 20 percent each; segment i fills by the part of the
		/// ownership percent inside its band, scaled to w. At 45 percent, segments 0 and 1 are
		/// full, segment 2 is a quarter full, and the loop stops at 3. Any nonzero percent shows at
		/// least 1 pixel.
		/// </summary>
		public void DrawEnemyGauge(Graphics g, int x, int y)
		{
			int bairitsu20 = (enemyKabusuu_ * 100) / target_.kabusuu_;

			int w = apdat_.resCom_.seb[146].GetBoundingRect()[3];
			int h = apdat_.resCom_.seb[146].GetBoundingRect()[2];
			
			for (int i = 0; i < 5; i++)
			{
				if ((i != 0) && (bairitsu20 < (i * 20)))
				{
					break;
				}
				int bairitsu = AppData.Clamp(bairitsu20, (i * 20), (i + 1) * 20) - (i * 20);
				int yy = (w * bairitsu) / 20;
				if ((bairitsu20 != 0) && (yy == 0))
				{
					yy = 1;
				}
				g.PushImageClip(0f, (y - yy), 360f, yy);
				apdat_.resCom_.seb[146].DrawFrame(g, x + (15 * i), y, apdat_.resCom_.img, 0, -1);
				g.PopImageClip();
			}
		}

		public void DrawMyGauge(Graphics g, int x, int y)
		{
			int bairitsu20 = (myKabusuu_ * 100) / target_.kabusuu_;
			int w = apdat_.resCom_.seb[146].GetBoundingRect()[3];
			int h = apdat_.resCom_.seb[146].GetBoundingRect()[2];
			for (int i = 0; i < 5; i++)
			{
				if ((i != 0) && (bairitsu20 < (i * 20)))
				{
					break;
				}
				int bairitsu = AppData.Clamp(bairitsu20, (i * 20), (i + 1) * 20) - (i * 20);
				int yy = (w * bairitsu) / 20;
				if ((bairitsu20 != 0) && (yy == 0))
				{
					yy = 1;
				}
				g.PushImageClip(0f, (y - yy), 360f, yy);
				// Own segments grow leftward from x, while enemy segments grow rightward.
				apdat_.resCom_.seb[146].DrawFrame(g, x - (15 + (15 * i)), y, apdat_.resCom_.img, 0, -1);
				g.PopImageClip();
			}
		}

		/// <summary>
		/// Finds the first row holding shares, then draws the next row first under a different
		/// render mode and that row on top, both at the same position.
		/// </summary>
		public void DrawTargetGauge(Graphics g, int x, int y)
		{
			int w = apdat_.resCom_.seb[146].GetBoundingRect()[3];
			int h = apdat_.resCom_.seb[146].GetBoundingRect()[2];
			int i = -1;
			int j;
			int k;
			for (j = 0; j < targetGauge_.Length; j++)
			{
				for (k = 0; k < targetGauge_[j].Length; k++)
				{
					if (targetGauge_[j][k] > 0)
					{
						i = j;
						break;
					}
				}
				if (i != -1)
				{
					break;
				}
			}
			if (i != -1)
			{
				for (j = i + 1; j >= i; j--)
				{
					if (j >= targetGauge_.Length)
					{
						continue;
					}
					for (k = 0; k < targetGauge_[j].Length; k++)
					{
						// A cell's height is its share of 50 as a percent of w, so a cell holding
						// 25 draws at half height.
						int bairitsu20 = targetGauge_[j][k] * 100 / BASE_KABU_NUM50;
						int qq = (k);
						int xx = (x + (15 * qq));
						int barit = (bairitsu20) % (102);
						int yy = (w * barit) / 100;
						if ((barit != 0) && (yy == 0))
						{
							yy = 1;
						}
						g.PushImageClip(x, y - yy, 360, yy);
						if (j != i)
						{
							g.SetRenderMode(0, 128, 127);
						}
						apdat_.resCom_.seb[146].DrawFrame(g, xx, y, apdat_.resCom_.img, 0, -1);
						if (j != i)
						{
							g.SetRenderMode(0, 255, 0);
						}
						g.PopImageClip();
					}
				}
			}
		}

		/// <summary>
		/// The record lasts skill.skillFrame_ Update calls, and the skill name shows in the bubble
		/// for 20 frames.
		/// </summary>
		public void UseMySkill(CompanySkillData skill, int kouka)
		{
			mySkill_.AddElement(new int[]{skill.id_, kouka, skill.skillFrame_});
			
			SetMyFukidashi(skill.name_, 20);
		}

		public void UseEnemySkill(CompanySkillData skill, int kouka)
		{
			enemySkill_.AddElement(new int[]{skill.id_, kouka, skill.skillFrame_});
			SetEnemyFukidashi(skill.name_, 20);
		}


		public void SetEnemyFukidashi(string text, int length)
		{
			enemyFukidashi_ = text;
			enemyFukidashiFrame_ = length;
		}

		public void SetMyFukidashi(string text, int length)
		{
			myFukidashi_ = text;
			myFukidashiFrame_ = length;
		}


		//--------------------------------------------------
		// 勝利条件-resident
		//--------------------------------------------------
		public bool IsResidentWin()
		{
			bool ret = false;
			// Integer percent, so 499 of 1000 gives 49 and does not win, while 500 does.
			if ((myKabusuu_ * 100 / target_.kabusuu_) >= BASE_KABU_NUM50) // userの支配比率が50%以上になったら
			{
				ret = true; // 勝利
			}
			

			return ret;
		}



		//--------------------------------------------------
		// 勝利条件-enemy
		//--------------------------------------------------
		public bool IsEnemyWin()
		{
			bool ret = false;

			if ((enemyKabusuu_ * 100 / target_.kabusuu_) >= BASE_KABU_NUM50)
			{
				ret = true;
			}

			return ret;
		}

		public int[] GetKounyuuSuu()
		{
			// The enemy AI uses these lots too, so they scale with the own side's type-4 bonus: a
			// bonus of 1 gives {10,50,100,200}.
			int[] src = KOUNYUU_SUU;
			int[] ret = new int[src.Length];
			int bairitsu = GetKounyuuBairitsu();
			for (int i = 0; i < src.Length; i++)
			{
				ret[i] = src[i] * bairitsu;
			}
			return ret;
		}

		public int GetKounyuuBairitsu()
		{
			int ret = 1;
			ret += GetSkillKoukaValue (mySkill_, 4, false);
			return ret;
		}

		public Vector<CompanySkillData> GetEnemySkillList()
		{
			Vector<CompanySkillData> ret = new Vector<CompanySkillData>();
			// Keeps non-null entries that pass Check(2).
			for (int i = 0; i < apdat_.companySkillData_.Length; i++)
			{
				if (apdat_.companySkillData_[i] == null)
				{
					continue;
				}
				if (!apdat_.companySkillData_[i].Check(2))
				{
					continue;
				}
				ret.AddElement(apdat_.companySkillData_[i]);
			}
			return ret;
		}


		//--------------------------------------------------
		// 買収できないか？
		//--------------------------------------------------
		public bool IsImakamo()
		{
			int[] KounyuuSuu = GetKounyuuSuu();
			// Also true when assets plus funds cannot pay for the smallest lot: at a price of 100
			// with a smallest lot of 5, the own side needs 500.
			if ((myShisan_ <= 0) || ((myShisan_ + myShikin_) < GetKounyuuKinngaku(KounyuuSuu[0])))
			{
				return true; // 買収できない状態
			}
			return false;
		}


	}
}
