/*
 * Models one fighter on a battle stage, either a resident (type_ 0) or an enemy (type_ 1),
 * wrapping a Human that owns hp, mp, henshin points and equipment, while this object keeps
 * position, facing, a numeric state machine and timers. Behaviour is driven through two queues of
 * int[] commands, script_ and delayScript_, which Update drains through Script and _script before
 * advancing frame_, charging through SubSecond and ageing skill effects; Control adds
 * state-specific motion only while script_ is empty. Combat flows Attack → CalcDamage → Damage →
 * KillHuman, with results written into the shared AppData singleton apdat_ (battleHumans_ indexes,
 * stageMap_ combos, scores and treasures). Serialize and Deserialize must stay field-for-field
 * mirrored, and DeserializeHuman has to run afterwards to reattach human_ by id.
 */
namespace game
{
    using cfg;
    using data;
    using form;
    using java.io;
    using java.lang;
    using java.util;
    using kairo.unity.graph;
    using kairo.unity.m3d4.util3d;
    using kairo.unity.ui;
    using kairo.unity.util;
    using main;
    using surface;
    using system.friend.ui;
    using System;

    public class StageHuman
    {
        /// <summary>
        /// Identifier taken in Init from the save counter apdat_.save_.ints[14]; it stays at its
        /// default when no save is loaded.
        /// </summary>
        public int id_;
        /// <summary>
        /// Index into apdat_.characters_ and the body resources; -1 makes GetCharacter return null,
        /// which the scale and draw code then dereferences.
        /// </summary>
        public int characterIndex_;
        /// <summary>
        /// Row of the current stage's enemy table used for exp, money and item lookups; -1 by
        /// default. KillHuman, Damage and RandomDropObject fall back to bossIndex_ when the enemy
        /// lookup yields nothing.
        /// </summary>
        public int enemyIndex_ = -1;
        public int bossIndex_ = -1;
        /// <summary>
        /// 0 for a resident, 1 for an enemy; almost every branch compares against these literal
        /// values rather than the TYPE_ constants.
        /// </summary>
        public int type_;
        public const int TYPE_RESIDENT = 0;
        public const int TYPE_ENEMY = 1;
        /// <summary>
        /// Ground position that Move steers toward; z_ below is height above the ground and is
        /// subtracted from the drawn y in UpdatePaintInfo.
        /// </summary>
        public float x_;
        public float y_;
        /// <summary>
        /// SubSecond does nothing while z_ is above 0, so a fighter spawned at z_ 240 cannot charge
        /// until Update has eased it back to the ground.
        /// </summary>
        public float z_;
        /// <summary>
        /// Height captured by ChangeState on entering state 4 or 5, so the knockback and pre-death
        /// arcs in Control start from wherever the fighter was.
        /// </summary>
        public float oldZ_;
        /// <summary>
        /// One-step velocity written by Move; Update adds it to x_/y_ and then zeroes it, so a MOVE
        /// command has to call Move again on every pass.
        /// </summary>
        public float vx_;
        public float vy_;
        /// <summary>
        /// Bits kept in flag_. FLAG_ROBOT and FLAG_HENSHIN are also used on Human.flag_ by Henshin,
        /// InitBattle and GetHpMax. InitRobot sets 0xb000, which is FLAG_ROBOT | FLAG_KYODAIKA |
        /// FLAG_HENSHIN (0x8000 + 0x2000 + 0x1000).
        /// </summary>
        public const int FLAG_FRIEND = 0x100;
        public const int FLAG_FORCE_DRAW_HP_GAUGE = 0x200;
        /// <summary>
        /// Within this class only GetMoveSpeed reads this bit, flooring the move speed at 1.
        /// </summary>
        public const int FLAG_APPEAR_STAGE = 0x400;
        public const int FLAG_HENSHIN = 0x1000;
        public const int FLAG_KYODAIKA = 0x2000;
        public const int FLAG_KYODAIKA_PRE = 0x4000;
        public const int FLAG_ROBOT = 0x8000;
        public const int FLAG_ESCAPED = 0x10000;
        /// <summary>
        /// Facing; Update sets 1 when moving right and 2 when moving left, and UpdatePaintInfo adds
        /// it to each state's base sequence number, so each pose occupies consecutive sequence
        /// numbers offset by dir_.
        /// </summary>
        public int dir_;
        public const int DIR_UP = 0;
        public const int DIR_RIGHT = 1;
        public const int DIR_DOWN = 2;
        public const int DIR_LEFT = 3;
        /// <summary>
        /// Frames spent in the current state; ChangeState sets it, Update advances it only for
        /// listed states and resets it to 0 for any other, and Control keys all its timings off it.
        /// </summary>
        public int frame_;
        /// <summary>
        /// Counter advanced on every Update regardless of state, wrapping below int.MaxValue; it
        /// paces looping overlays such as the aura, the piyopiyo animation and the pinch blink.
        /// </summary>
        public int frameAura_;
        public int flag_;
        public bool draw_;
        /// <summary>
        /// Ring buffer of the last two (x, y) samples written by RecordPosition and averaged by
        /// GetDrawX/GetDrawY to smooth the drawn movement.
        /// </summary>
        private float[][] positionList_ = JTool.MakeArray<float[][]>(new int[] { 2, 2 });
        /// <summary>
        /// Next slot RecordPosition writes; positionListNum_ counts valid samples, capped at the
        /// buffer length of 2.
        /// </summary>
        private int positionIndex_;
        private int positionListNum_;
        /// <summary>
        /// Draw parameters filled by UpdatePaintInfo; only row 0 is written and paintNum_ is set to
        /// 1. Slots used: [2] ground y (1000 when scale is under 100), [3] sequence, [4] frame, [5]
        /// screen x, [6] screen y lifted by z_.
        /// </summary>
        public int[][] paintInfo_ = JTool.MakeArray<int[][]>(new int[] { 3, 15 });
        public int paintNum_;
        /// <summary>
        /// Head anchor derived in UpdatePaintInfo from the last sprite of the current frame;
        /// Attack, Damage and the SKILL_KOUKA guard use it to place hit, guard and SpFuki effects,
        /// so these values only refresh when UpdatePaintInfo runs.
        /// </summary>
        public int headCenterX_;
        public int headTopY_;
        public int headOffY_;
        /// <summary>
        /// Owner of hp, mp, henshin points, cloth and equipment; nearly every getter dereferences
        /// it, so the (type, charaIndex) and parameterless constructors leave a fighter that needs
        /// human_ assigned, or DeserializeHuman called, before use.
        /// </summary>
        public Human human_;
        /// <summary>
        /// Shared AppData singleton, refreshed by every constructor and lazily by
        /// Serialize/Deserialize; all cross-fighter lookups (battleHumans_, stageMap_, frmStage_,
        /// the data tables) go through it.
        /// </summary>
        private static AppData apdat_;
        /// <summary>
        /// Values held in state_; the code mostly compares literals, where 0x11 is
        /// STATE_GATTAI_WAZA, 0x12 STATE_KYODAIKA, 0x13 STATE_ESCAPE and 20
        /// STATE_PRE_DEATH_BOSS_KYODAIKA.
        /// </summary>
        public const int STATE_NORMAL = 0;
        public const int STATE_HIDE = 1;
        public const int STATE_WAIT = 2;
        public const int STATE_ATTACK = 3;
        public const int STATE_KNOCK_BACK = 4;
        public const int STATE_PRE_DEATH = 5;
        public const int STATE_DEATH = 6;
        public const int STATE_PRE_DEATH_BOSS = 7;
        public const int STATE_STAGE_FINISH = 10;
        public const int STATE_PRE_SKILL_SHORT = 14;
        public const int STATE_SKILL = 15;
        public const int STATE_GATTAI_WAZA = 0x11;
        public const int STATE_KYODAIKA = 0x12;
        public const int STATE_ESCAPE = 0x13;
        public const int STATE_PRE_DEATH_BOSS_KYODAIKA = 20;
        public int state_;
        /// <summary>
        /// When not -1, UpdatePaintInfo draws this sequence instead of the state's own; Update
        /// resets it to -1 on every call, so it has to be set again each time it is wanted.
        /// </summary>
        private int overwriteSeb_;
        /// <summary>
        /// fukidashiNo_ -1 means none is shown; UpdateParameter first counts fukidashiWait_ down,
        /// then counts fukidashiTime_ up and clears fukidashiNo_ once it reaches fukidashiTimeMax_.
        /// </summary>
        public int fukidashiTime_;
        public int fukidashiTimeMax_;
        public int fukidashiNo_;
        public int fukidashiWait_;
        /// <summary>
        /// Opcodes stored in element 0 of each command array; _script dispatches on the literal
        /// values. The layouts after the opcode come from the AddCommand builders, e.g. MOVE {0, x,
        /// y, rapid}, WAIT {4, frames, stopAnimation}, DAMAGE {0x11, from, damage, knockback,
        /// skillId}.
        /// </summary>
        public const int SCR_MOVE = 0;
        public const int SCR_ROTATE = 1;
        public const int SCR_STATE = 2;
        public const int SCR_REMOVE = 3;
        public const int SCR_WAIT = 4;
        public const int SCR_FUKIDASHI = 6;
        public const int SCR_EVENT = 7;
        public const int SCR_FLAG = 8;
        public const int SCR_FLAG_ON = 9;
        public const int SCR_FLAG_OFF = 10;
        public const int SCR_IDLE = 11;
        public const int SCR_SCRIPT_BIND = 12;
        public const int SCR_MOVE2 = 13;
        public const int SCR_ATTACK = 0x10;
        public const int SCR_DAMAGE = 0x11;
        public const int SCR_SKILL_KOUKA = 0x12;
        public const int SCR_DAMAGE_DOKU = 0x13;
        public const int SCR_SKILL_KOUKA2 = 20;
        public const int SCR_NUSUMU = 0x15;
        public const int SCR_ATTACK2 = 0x16;
        /// <summary>
        /// Main command queue; while it holds anything, Control skips its state logic, the resident
        /// idle charge in Update stops, and SubSecond holds back a robot.
        /// </summary>
        public Vector<int[]> script_;
        /// <summary>
        /// Insertion point for AddCommand into script_: -1 appends, otherwise commands are inserted
        /// here and the index advances, keeping several inserts in call order. Script sets it to 1
        /// while a command runs and resets it to -1 afterwards.
        /// </summary>
        public int insertScriptIndex_;
        /// <summary>
        /// Second queue drained after script_ in every Update; AddCommand always appends to it, and
        /// UpdateSkillKouka queues the delayed doku damage here.
        /// </summary>
        public Vector<int[]> delayScript_;
        public int insertDelayScriptIndex_;
        /// <summary>
        /// Effects attached to this fighter and drawn relative to its position; Update advances
        /// them through apdat_.UpdateEffect.
        /// </summary>
        public Vector<int[]> effects_;
        /// <summary>
        /// Hp before the last AddHp or SubHp; GetDrawHp eases from it toward the real hp while
        /// hpEffFrame_ counts down from 16.
        /// </summary>
        public int oldHp_;
        /// <summary>
        /// Second hp timer, started only by SubHp and counted down in Update while visible.
        /// </summary>
        public int hpEffFrame_;
        public int hpEffFrame2_;
        public const int EFFECT_DAMAGE_FRAME = 40;
        public const int EFFECT_DAMAGE_FRAME_SP = 20;
        /// <summary>
        /// MP counterpart of oldHp_/hpEffFrame_, read by GetDrawMp; DrawHumanScale shows the aura
        /// only once this drawn MP reaches the maximum.
        /// </summary>
        public int oldMp_;
        public int mpEffFrame_;
        /// <summary>
        /// Henshin-point counterpart, read by GetDrawHenshinPoint.
        /// </summary>
        public int oldHenshin_;
        public int henshinEffFrame_;
        /// <summary>
        /// Hit-reaction timer: Damage sets 2 for enemies and 10 for residents on a non-critical
        /// hit; Update counts it down, and while positive the fighter shakes, residents hop, and
        /// IsDamageState is true.
        /// </summary>
        public int damageFrame_;
        /// <summary>
        /// Damage total from gattaiwaza hits; each such hit refreshes specialDamageFrame_ to 60,
        /// which Update counts down while visible.
        /// </summary>
        public int specialDamage_;
        public int specialDamageFrame_;
        /// <summary>
        /// Pending timed recoveries, each {type, elapsed, wait, value} as indexed by the PARAMS_*
        /// constants; UpdateParameter counts wait down, then applies the type once and drops the
        /// entry.
        /// </summary>
        public Vector<int[]> params_;
        public const int PARAMS_TYPE = 0;
        public const int PARAMS_FRAME = 1;
        public const int PARAMS_WAIT = 2;
        public const int PARAMS_VALUE = 3;
        public const int PARAM_TYPE_KAIHUKU = 0;
        public const int PARAM_TYPE_DOKU_KAIHUKU = 1;
        public const int PARAM_TYPE_PIYOPIYO_KAIHUKU = 2;
        public const int PARAM_TYPE_DOKU_PIYOPIYO_KAIHUKU = 3;
        public const int PARAM_TYPE_KAIHUKU_MP = 4;
        public int disable_command_wait_;
        /// <summary>
        /// Active skill effects, each {from, value, remaining frames, skill id} as indexed by the
        /// SKILLKOUKA_* constants; from is a battleHumans_ index or -1 for self-granted effects,
        /// and the skill's typeFlag_ decides which getters count the value.
        /// </summary>
        public Vector<int[]> skillKouka_;
        public const int SKILLKOUKA_FROM = 0;
        public const int SKILLKOUKA_VALUE = 1;
        public const int SKILLKOUKA_KEIZOKU_FRAME = 2;
        public const int SKILLKOUKA_SKILLID = 3;
        /// <summary>
        /// Scale override for drawing; when above 0, GetScale(true) returns it instead of the body
        /// or character scale.
        /// </summary>
        public int overwriteScale_;
        /// <summary>
        /// Charge built up by SubSecond and by Update's idle charge; SubSecond fires an action once
        /// it reaches GetPowerGaugeSubValue and subtracts that amount, and GetPowerGaugeRatio
        /// compares it with GetSpeedPowerFrameLimit.
        /// </summary>
        public int powerGauge_;
        public const int SKY_Z = 20;
        public int skyFrame_;
        /// <summary>
        /// Skill picked on the first frame of state 14; Attack uses it for an enemy's skill, and
        /// GetSkill avoids returning it again so consecutive enemy skills differ when another
        /// qualifies.
        /// </summary>
        public SkillData enemySkill_;
        /// <summary>
        /// Set once a rare treasure has been taken by NUSUMU; it blocks further steals and the
        /// 1-in-200 random rare drop in KillHuman.
        /// </summary>
        public bool rareDrop_;
        /// <summary>
        /// Human id read by Deserialize and resolved into human_ later by DeserializeHuman; -1
        /// means none.
        /// </summary>
        private int deserializeHuman_;
        /// <summary>
        /// Pose memory written by UpdatePaintInfo in every state except 7, so state 7 keeps drawing
        /// the last sequence and frame, and DrawHumanScale keeps the previous state's lying pose or
        /// fade.
        /// </summary>
        private int _lastState;
        private int _lastSeb;
        private int _lastSebFrame;
        /// <summary>
        /// Same 16-frame length that the hp, mp and henshin bar animations use as the literal 0x10.
        /// </summary>
        public const int HP_EFFECT_FRAME = 0x10;
        /// <summary>
        /// Results of GetEquipAffinity and GetElementAffinity; GOOD raises power to 150 percent and
        /// BAD lowers it to 50 percent in CalcDamage, and both shift the critical and evasion
        /// chances in Attack.
        /// </summary>
        public const int ELEMENT_AFFINITY_GOOD = 0;
        public const int ELEMENT_AFFINITY_BAD = 1;
        public const int ELEMENT_AFFINITY_NONE = 2;
        /// <summary>
        /// Single array reused by every GetBoundingRect call, so a caller keeping the result sees
        /// it overwritten by the next call.
        /// </summary>
        private int[] _boundingrect = new int[4];
        private static int _debugCharacterIndex = -1;

        /// <summary>
        /// Leaves the command, effect, param and skill-effect vectors null; this form relies on
        /// Deserialize to allocate them and on DeserializeHuman to set human_.
        /// </summary>
        public StageHuman()
        {
            apdat_ = AppData.GetInstance();
            this.overwriteSeb_ = -1;
            this.fukidashiNo_ = -1;
            this.insertScriptIndex_ = -1;
        }

        /// <summary>
        /// Init allocates the queues and the id, but human_ stays null here, so the caller must
        /// attach a Human before any hp or equipment getter runs.
        /// </summary>
        public StageHuman(int type, int charaIndex)
        {
            apdat_ = AppData.GetInstance();
            this.overwriteSeb_ = -1;
            this.fukidashiNo_ = -1;
            this.insertScriptIndex_ = -1;
            this.Init(type, charaIndex);
        }

        /// <summary>
        /// human_ is assigned before Init so the character index can be read from it.
        /// </summary>
        public StageHuman(int type, Human human)
        {
            apdat_ = AppData.GetInstance();
            this.overwriteSeb_ = -1;
            this.fukidashiNo_ = -1;
            this.insertScriptIndex_ = -1;
            this.human_ = human;
            this.Init(type, human.characterIndex_);
        }

        /// <summary>
        /// Writes the fixed fields, three length-prefixed int[] lists, then both script queues;
        /// Deserialize reads the same sequence, so an added field must go in the same position in
        /// both. Counts, lengths, type_, dir_ and state_ go out as signed bytes and read back
        /// unchanged only within 0 to 127.
        /// </summary>
        public void Serialize(OutputStream os)
        {
            if (apdat_ == null)
            {
                apdat_ = AppData.GetInstance();
            }
            StreamUtil.WriteInt(os, this.id_);
            // characterIndex_ is narrowed to a short, so it must stay within the short range to
            // survive a round trip.
            StreamUtil.WriteShort(os, (short) this.characterIndex_);
            StreamUtil.WriteByte(os, (sbyte) this.type_);
            StreamUtil.WriteFloat(os, this.x_);
            StreamUtil.WriteFloat(os, this.y_);
            StreamUtil.WriteFloat(os, this.z_);
            StreamUtil.WriteFloat(os, this.vx_);
            StreamUtil.WriteFloat(os, this.vy_);
            StreamUtil.WriteByte(os, (sbyte) this.dir_);
            StreamUtil.WriteInt(os, this.frame_);
            StreamUtil.WriteInt(os, this.frameAura_);
            StreamUtil.WriteInt(os, this.flag_);
            StreamUtil.WriteByte(os, (sbyte) this.state_);
            StreamUtil.WriteByte(os, (sbyte) this.effects_.Size());
            // Each effect array carries its own byte length because effect arrays differ in size.
            for (int i = 0; i < this.effects_.Size(); i++)
            {
                int[] effect = this.effects_.ElementAt(i);
                StreamUtil.WriteByte(os, (sbyte) effect.Length);
                for (int j = 0; j < effect.Length; j++)
                {
                    StreamUtil.WriteInt(os, effect[j]);
                }
            }
            StreamUtil.WriteInt(os, this.oldHp_);
            StreamUtil.WriteInt(os, this.hpEffFrame_);
            // Only the Human's id is stored; Deserialize keeps it in deserializeHuman_ and
            // DeserializeHuman looks the Human up again. human_ must be non-null when saving.
            StreamUtil.WriteInt(os, this.human_.id_);
            StreamUtil.WriteInt(os, this.damageFrame_);
            StreamUtil.WriteInt(os, this.specialDamage_);
            StreamUtil.WriteInt(os, this.specialDamageFrame_);
            StreamUtil.WriteByte(os, (sbyte) this.params_.Size());
            for (int i = 0; i < this.params_.Size(); i++)
            {
                int[] param = this.params_.ElementAt(i);
                StreamUtil.WriteByte(os, (sbyte) param.Length);
                for (int j = 0; j < param.Length; j++)
                {
                    StreamUtil.WriteInt(os, param[j]);
                }
            }
            StreamUtil.WriteInt(os, this.disable_command_wait_);
            StreamUtil.WriteByte(os, (sbyte) this.skillKouka_.Size());
            for (int i = 0; i < this.skillKouka_.Size(); i++)
            {
                int[] kouka = this.skillKouka_.ElementAt(i);
                StreamUtil.WriteByte(os, (sbyte) kouka.Length);
                for (int j = 0; j < kouka.Length; j++)
                {
                    StreamUtil.WriteInt(os, kouka[j]);
                }
            }
            StreamUtil.WriteInt(os, this.overwriteScale_);
            StreamUtil.WriteInt(os, this.powerGauge_);
            StreamUtil.WriteInt(os, this.skyFrame_);
            StreamUtil.WriteInt(os, this.enemyIndex_);
            StreamUtil.WriteInt(os, this.bossIndex_);
            StreamUtil.WriteBoolean(os, this.rareDrop_);
            // Script queues go through AppData so their variable-length commands use its shared
            // encoding. Position history, fukidashi fields, the MP and henshin animation counters
            // and the insertion indices are not written and keep the receiving instance's values.
            apdat_.SerializeScripts(os, (Vector) this.script_);
            apdat_.SerializeScripts(os, (Vector) this.delayScript_);
        }

        /// <summary>
        /// Reads in exactly the order Serialize writes; it replaces effects_, params_, skillKouka_
        /// and both queues with new vectors but leaves human_ untouched.
        /// </summary>
        public void Deserialize(InputStream stream)
        {
            if (apdat_ == null)
            {
                apdat_ = AppData.GetInstance();
            }
            this.id_ = StreamUtil.ReadInt(stream);
            this.characterIndex_ = StreamUtil.ReadShort(stream);
            this.type_ = StreamUtil.ReadByte(stream);
            this.x_ = StreamUtil.ReadFloat(stream);
            this.y_ = StreamUtil.ReadFloat(stream);
            this.z_ = StreamUtil.ReadFloat(stream);
            this.vx_ = StreamUtil.ReadFloat(stream);
            this.vy_ = StreamUtil.ReadFloat(stream);
            this.dir_ = StreamUtil.ReadByte(stream);
            this.frame_ = StreamUtil.ReadInt(stream);
            this.frameAura_ = StreamUtil.ReadInt(stream);
            this.flag_ = StreamUtil.ReadInt(stream);
            this.state_ = StreamUtil.ReadByte(stream);
            int count = StreamUtil.ReadByte(stream);
            this.effects_ = new Vector<int[]>();
            for (int i = 0; i < count; i++)
            {
                int length = StreamUtil.ReadByte(stream);
                int[] effect = new int[length];
                for (int j = 0; j < length; j++)
                {
                    effect[j] = StreamUtil.ReadInt(stream);
                }
                this.effects_.AddElement(effect);
            }
            this.oldHp_ = StreamUtil.ReadInt(stream);
            this.hpEffFrame_ = StreamUtil.ReadInt(stream);
            // Resolution is deferred to DeserializeHuman, so the Human list only needs to be ready
            // when that is called.
            this.deserializeHuman_ = StreamUtil.ReadInt(stream);
            this.damageFrame_ = StreamUtil.ReadInt(stream);
            this.specialDamage_ = StreamUtil.ReadInt(stream);
            this.specialDamageFrame_ = StreamUtil.ReadInt(stream);
            count = StreamUtil.ReadByte(stream);
            this.params_ = new Vector<int[]>();
            for (int i = 0; i < count; i++)
            {
                int length = StreamUtil.ReadByte(stream);
                int[] param = new int[length];
                for (int j = 0; j < length; j++)
                {
                    param[j] = StreamUtil.ReadInt(stream);
                }
                this.params_.AddElement(param);
            }
            this.disable_command_wait_ = StreamUtil.ReadInt(stream);
            count = StreamUtil.ReadByte(stream);
            this.skillKouka_ = new Vector<int[]>();
            for (int i = 0; i < count; i++)
            {
                int length = StreamUtil.ReadByte(stream);
                int[] kouka = new int[length];
                for (int j = 0; j < length; j++)
                {
                    kouka[j] = StreamUtil.ReadInt(stream);
                }
                this.skillKouka_.AddElement(kouka);
            }
            this.overwriteScale_ = StreamUtil.ReadInt(stream);
            this.powerGauge_ = StreamUtil.ReadInt(stream);
            this.skyFrame_ = StreamUtil.ReadInt(stream);
            this.enemyIndex_ = StreamUtil.ReadInt(stream);
            this.bossIndex_ = StreamUtil.ReadInt(stream);
            this.rareDrop_ = StreamUtil.ReadBoolean(stream);
            this.script_ = apdat_.DeserializeScripts(stream);
            this.delayScript_ = apdat_.DeserializeScripts(stream);
        }

        /// <summary>
        /// Call after Deserialize once apdat_ can resolve Human ids; a stored -1 leaves human_
        /// unchanged.
        /// </summary>
        public void DeserializeHuman()
        {
            if (this.deserializeHuman_ != -1)
            {
                this.human_ = apdat_.GetHuman(this.deserializeHuman_);
            }
        }

        /// <summary>
        /// With two slots, the first call fills slot 0 (count 1, next 1), the second fills slot 1
        /// (count 2, next 0), and the third overwrites slot 0 with the count held at 2.
        /// </summary>
        public void RecordPosition()
        {
            this.positionList_[this.positionIndex_][0] = this.x_;
            this.positionList_[this.positionIndex_][1] = this.y_;
            this.positionListNum_++;
            if (this.positionListNum_ > this.positionList_.Length)
            {
                this.positionListNum_ = this.positionList_.Length;
            }
            this.positionIndex_ = (this.positionIndex_ + 1) % this.positionList_.Length;
        }

        /// <summary>
        /// Runs the head command of scripts once. It returns false after consuming a finished
        /// command, so Script moves on to the next in the same call, and true when the head is
        /// still in progress (MOVE not arrived, WAIT or MOVE2 not done) or has no branch here, such
        /// as opcode 3, which then stays at the head. Exceptions are logged and also return true;
        /// finally resets both insertion indices to -1.
        /// </summary>
        public bool _script(Vector<int[]> scripts)
        {
            int[] script = this.GetFirstScript(scripts);
            int scriptId = script[0];
            int trace = 0;
            try
            {
                if (scriptId == 13)
                {
                    float fromX = (float) script[2];
                    float fromY = (float) script[3];
                    float toX = (float) script[4];
                    float toY = (float) script[5];
                    // MOVE2 keeps its step count in script[1]. fromX/fromY were read before the
                    // capture below, so step 1 eases from the coordinates given to AddCommandMove2
                    // and later steps ease from the position captured at step 1; the command
                    // finishes on its fifth call.
                    int step = script[1] += 1;
                    if (script[1] == 1)
                    {
                        script[2] = (int) this.x_;
                        script[3] = (int) this.y_;
                    }
                    this.x_ = Graph.Easing(fromX, toX, 5f, (float) step, 0f);
                    this.y_ = Graph.Easing(fromY, toY, 5f, (float) step, 0f);
                    if (script[1] >= 5)
                    {
                        scripts.RemoveElementAt(0);
                        return false;
                    }
                }
                else if (scriptId == 0)
                {
                    int targetX = script[1];
                    int targetY = script[2];
                    int rapid = script[3];
                    // Move either snaps onto the target and returns true, or sets vx_/vy_ for
                    // Update to apply; the command stays queued until arrival.
                    if (this.Move((float) targetX, (float) targetY, (float) rapid))
                    {
                        scripts.RemoveElementAt(0);
                        return false;
                    }
                }
                else if (scriptId == 2)
                {
                    // STATE commands change state immediately and are consumed, so the next
                    // command runs in the same call.
                    this.ChangeState(script[1], 0, false);
                    scripts.RemoveElementAt(0);
                    return false;
                }
                else if (scriptId == 4)
                {
                    // script[2] == 1 zeroes frame_ every call, freezing the animation. script[1]
                    // counts down, so WAIT 10 is removed on its 10th call, and a wait of 0 or 1
                    // finishes on the first.
                    if (script[2] == 1)
                    {
                        this.frame_ = 0;
                    }
                    script[1]--;
                    if (script[1] <= 0)
                    {
                        scripts.RemoveElementAt(0);
                        return false;
                    }
                }
                else if (scriptId == 1)
                {
                    this.dir_ = script[1];
                    scripts.RemoveElementAt(0);
                    return false;
                }
                else if (scriptId == 6)
                {
                    this.fukidashiNo_ = script[1];
                    this.fukidashiTimeMax_ = script[2];
                    this.fukidashiTime_ = 0;
                    scripts.RemoveElementAt(0);
                    return false;
                }
                else if (scriptId == 7)
                {
                    // The event argument is save_.strs[0] and this fighter's name joined by a tab.
                    apdat_.ExecEvent(script[1], apdat_.save_.strs[0] + "\t" + this.GetName(), null);
                    scripts.RemoveElementAt(0);
                    return false;
                }
                else if (scriptId == 8)
                {
                    // FLAG replaces the whole flag_ word, unlike FLAG_ON and FLAG_OFF, which
                    // change only the given bits.
                    this.flag_ = script[1];
                    scripts.RemoveElementAt(0);
                    return false;
                }
                else if (scriptId == 9)
                {
                    this.flag_ = BitUtil.On(this.flag_, script[1]);
                    scripts.RemoveElementAt(0);
                    return false;
                }
                else if (scriptId == 10)
                {
                    this.flag_ = BitUtil.Off(this.flag_, script[1]);
                    scripts.RemoveElementAt(0);
                    return false;
                }
                else if (scriptId == 11)
                {
                    // IDLE behaves as a STATE command fixed to state 0.
                    this.ChangeState(0, 0, false);
                    scripts.RemoveElementAt(0);
                    return false;
                }
                else if (scriptId == 12)
                {
                    // SCRIPT_BIND strips the opcode added by AddCommandScriptBind and hands the
                    // rest to AppData's general script runner.
                    int[] boundScript = new int[script.Length - 1];
                    JSystem.Arraycopy(script, 1, boundScript, 0, boundScript.Length);
                    apdat_.ExecuteScript(boundScript, false, null, null);
                    scripts.RemoveElementAt(0);
                    return false;
                }
                else if (scriptId == 0x10)
                {
                    int to = script[1];
                    // The attacker's 0x40 skill-effect total decides between a staggered attack on
                    // every living opponent and a single-target hit.
                    int zentaiValue = this.GetSkillKoukaValue(0x40L);
                    if (zentaiValue > 0)
                    {
                        // Non-robot residents drop their queue and take the attack pose first.
                        // ClearScript also removes this ATTACK command and, because Script set the
                        // insertion index, resets it to 0 so the commands added below start at the
                        // head.
                        if ((this.type_ == 0) && !BitUtil.Check(this.flag_, FLAG_ROBOT))
                        {
                            this.ClearScript();
                            this.ChangeState(3, 0, false);
                        }
                        int targetCount = 0;
                        for (int i = 0; i < apdat_.battleHumans_.Size(); i++)
                        {
                            StageHuman other = apdat_.battleHumans_.ElementAt(i);
                            if (other.type_ == this.type_)
                            {
                                continue;
                            }
                            if ((other.GetHp() <= 0) || other.IsDeath())
                            {
                                continue;
                            }
                            // Each living opponent gets a zentai attack entry delayed 6 frames
                            // more than the previous one; three targets are scheduled at 0, 6 and
                            // 12.
                            apdat_.stageMap_.AddZentaiKougeki(apdat_.battleHumans_.IndexOf(this), apdat_.battleHumans_.IndexOf(other), 6 * targetCount);
                            targetCount++;
                        }
                        // The attacker then waits 6 frames per target, 18 for three targets.
                        // AddCommand inserts at the current insertion index, so the wait lands
                        // ahead of older commands; for robots and enemies it goes right after this
                        // command, which is removed below.
                        this.AddCommandWait(this.script_, targetCount * 6, false);
                        if ((this.type_ == 0) && !BitUtil.Check(this.flag_, FLAG_ROBOT))
                        {
                            // For the non-robot resident the queue becomes wait, state 2, wait 15,
                            // state 2, and the method returns without RemoveElementAt because
                            // ClearScript already dropped the ATTACK command.
                            this.AddCommandState(this.script_, 2);
                            this.AddCommandWait(this.script_, 15, false);
                            this.AddCommandState(this.script_, 2);
                            return false;
                        }
                    }
                    else
                    {
                        // Single target by battleHumans_ index; if it has died since the command
                        // was queued, enemies retarget a random living resident and residents take
                        // the stage's current attack enemy, and a null result skips the attack.
                        StageHuman attackEnemy = apdat_.battleHumans_.ElementAt(to);
                        if (attackEnemy.IsDeath())
                        {
                            if (this.type_ == 1)
                            {
                                attackEnemy = this.GetAttackRandomResident();
                            }
                            else
                            {
                                attackEnemy = apdat_.stageMap_.GetAttackEnemy();
                            }
                        }
                        if (attackEnemy != null)
                        {
                            this.Attack(attackEnemy, false);
                        }
                    }
                    scripts.RemoveElementAt(0);
                    return false;
                }
                else if (scriptId == 0x16)
                {
                    // ATTACK2 uses the same retargeting as ATTACK but never spreads over all
                    // opponents.
                    int to = script[1];
                    StageHuman target = apdat_.battleHumans_.ElementAt(to);
                    if (target.IsDeath())
                    {
                        if (this.type_ == 1)
                        {
                            target = this.GetAttackRandomResident();
                        }
                        else
                        {
                            target = apdat_.stageMap_.GetAttackEnemy();
                        }
                    }
                    if (target != null)
                    {
                        this.Attack(target, false);
                    }
                    scripts.RemoveElementAt(0);
                    return false;
                }
                else if (scriptId == 0x11)
                {
                    int from = script[1];
                    int damage = script[2];
                    int knockback = script[3];
                    int skillId = script[4];
                    SkillData skillData = null;
                    if (skillId != -1)
                    {
                        skillData = apdat_.skillData_[skillId];
                    }
                    StageHuman source = apdat_.battleHumans_.ElementAt(from);
                    // The knockback flag is passed as Damage's critical argument, so knockback ==
                    // 1 clears the queue and forces state 4 on a surviving target.
                    this.Damage(source, damage, true, knockback == 1, false, true, skillData, false);
                    // Damage can clear script_ on a critical or kill the fighter, which empties
                    // both queues, so the head is removed only if something is left.
                    if (scripts.Size() > 0)
                    {
                        scripts.RemoveElementAt(0);
                    }
                    return false;
                }
                else if (scriptId == 0x13)
                {
                    int from = script[1];
                    int damage = script[2];
                    StageHuman source = apdat_.battleHumans_.ElementAt(from);
                    // Doku ticks skip the state change, critical display and history, and pass
                    // doku true, which keeps Damage from touching the combo and from adding
                    // attack-style effects.
                    this.Damage(source, damage, false, false, false, false, null, true);
                    apdat_.PlaySe(0x31);
                    if (scripts.Size() > 0)
                    {
                        scripts.RemoveElementAt(0);
                    }
                    return false;
                }
                else if (scriptId == 0x12)
                {
                    int from = script[1];
                    int value = script[2];
                    int frame = script[3];
                    int seikouRitsu = script[4];
                    int skillid = script[5];
                    int tuikaKouka = script[6];
                    SkillData kouSkill = apdat_.skillData_[skillid];
                    // Success chance is the command's rate minus the target's matching resistance:
                    // 0x4000 effects against type-4 skills, 0x8000 against type-2 skills. A rate
                    // of 70 against a resistance of 30 succeeds when Random(100) is below 40; a
                    // rate of 0 or less never succeeds.
                    if (kouSkill.CheckTypeFlag(4L))
                    {
                        seikouRitsu -= this.GetSkillKoukaValue(0x4000L);
                    }
                    else if (kouSkill.CheckTypeFlag(2L))
                    {
                        seikouRitsu -= this.GetSkillKoukaValue(0x8000L);
                    }
                    bool success = false;
                    if (AppData.Random(100) < seikouRitsu)
                    {
                        success = true;
                    }
                    // Any active 0x200 effect on the target blocks the effect regardless of the
                    // roll.
                    if ((this.GetSkillKouka(0x200L).Size() == 0) && success)
                    {
                        StageHuman source = apdat_.battleHumans_.ElementAt(from);
                        // tuikaKouka 0 marks a standalone effect, which writes history and knocks
                        // the target back; a non-zero value applies without history or knockback.
                        if (tuikaKouka == 0)
                        {
                            if (kouSkill.CheckTypeFlag(4L))
                            {
                                string str = string.Empty;
                                if (this.type_ == 0)
                                {
                                    str = Language.LT("毒で暫く体力が減少…", string.Empty);
                                }
                                else
                                {
                                    str = Language.LT("毒攻撃が当たった!!", string.Empty);
                                }
                                apdat_.stageMap_.AddStageHistory(str, source, this, 0, -1);
                            }
                            else if (kouSkill.CheckTypeFlag(2L))
                            {
                                string msg = string.Empty;
                                if (this.type_ == 0)
                                {
                                    msg = Language.LT("ﾋﾟﾖﾋﾟﾖで暫く動けない…", string.Empty);
                                }
                                else
                                {
                                    msg = Language.LT("ﾋﾟﾖﾋﾟﾖ攻撃で気絶させた!!", string.Empty);
                                }
                                apdat_.stageMap_.AddStageHistory(msg, source, this, 1, -1);
                            }
                        }
                        // The effect is stored before the queue is cleared, so the target keeps
                        // the effect while losing its pending commands.
                        this.AddSkillKouka(from, value, frame, skillid);
                        this.ClearScript();
                        if (tuikaKouka == 0)
                        {
                            this.ChangeState(4, 0, false);
                        }
                    }
                    else
                    {
                        StageHuman source = apdat_.battleHumans_.ElementAt(from);
                        if (tuikaKouka == 0)
                        {
                            if (kouSkill.CheckTypeFlag(4L))
                            {
                                string guardText = string.Empty;
                                if (this.type_ == 0)
                                {
                                    guardText = Language.LT("毒攻撃をｶﾞｰﾄﾞした!!", string.Empty);
                                }
                                else
                                {
                                    guardText = Language.LT("毒攻撃がかわされた!", string.Empty);
                                }
                                apdat_.stageMap_.AddStageHistory(guardText, source, this, -1, -1);
                            }
                            else if (kouSkill.CheckTypeFlag(2L))
                            {
                                string text4 = string.Empty;
                                if (this.type_ == 0)
                                {
                                    text4 = Language.LT("ﾋﾟﾖﾋﾟﾖ攻撃をｶﾞｰﾄﾞした!!", string.Empty);
                                }
                                else
                                {
                                    text4 = Language.LT("ﾋﾟﾖﾋﾟﾖ攻撃がかわされた!!", string.Empty);
                                }
                                apdat_.stageMap_.AddStageHistory(text4, source, this, -1, -1);
                            }
                            int x = this.headCenterX_ + AppData.Random2(10);
                            int y = ((int) this.y_) + (this.headOffY_ / 2);
                            x += AppData.Random2(6);
                            y += AppData.Random2(0x10);
                            // A missed standalone effect shows a guard effect jittered around the
                            // head anchor, the same placement Attack uses for an evasion.
                            apdat_.AddEffectGuard(apdat_.frmStage_.effects_, x, y, 0);
                        }
                    }
                    apdat_.PlaySe(0x31);
                    scripts.RemoveElementAt(0);
                    return false;
                }
                else if (scriptId == 20)
                {
                    // SKILL_KOUKA2 applies the skill to this fighter itself (from -1) for the
                    // skill's keizoku count; a type-0x20 skill on an enemy also makes it the
                    // stage's attackEnemy_.
                    int skillId = script[1];
                    SkillData skillData = apdat_.skillData_[skillId];
                    if (skillData.CheckTypeFlag(0x20L))
                    {
                        if (this.type_ == 1)
                        {
                            apdat_.stageMap_.attackEnemy_ = this;
                        }
                        string str7 = Language.LT("攻撃を引きつける!", string.Empty);
                        apdat_.stageMap_.AddStageHistory(str7, this, null, 9, -1);
                    }
                    if (skillData.CheckTypeFlag(0x40L))
                    {
                        string str8 = Language.LT("攻撃が全体化!", string.Empty);
                        apdat_.stageMap_.AddStageHistory(str8, this, null, 10, -1);
                    }
                    this.AddSkillKouka(-1, skillData.value_, skillData.GetKeizokuNum(), skillData.id_);
                    scripts.RemoveElementAt(0);
                    return false;
                }
                else if (scriptId == 0x15)
                {
                    int from = script[1];
                    int skillId = script[2];
                    SkillData skillData = apdat_.skillData_[skillId];
                    int seikou = skillData.seikou_;
                    string message = Language.LT("盗めなかった…", string.Empty);
                    // A steal needs no earlier successful steal on this fighter, a roll under the
                    // skill's seikou_, and a body equipment to take from.
                    if (!this.rareDrop_ && (AppData.Random(100) < seikou) && (this.human_.GetBodyEquipData() != null))
                    {
                        this.ChangeState(4, 0, false);
                        EquipData bodyEquipData = this.human_.GetBodyEquipData();
                        // A random entry of the body equipment's rareExecScript_ is chosen; when
                        // its first element is 9 the message names an itemData_ entry, and when it
                        // is 0x13 an equipData_ entry. The treasure carries the chosen index and
                        // the equipment id.
                        int rareIndex = AppData.Random(bodyEquipData.rareExecScript_.Length);
                        int[] rareScript = bodyEquipData.rareExecScript_[rareIndex];
                        if (rareScript[0] == 9)
                        {
                            message = StringUtil.Replace(Language.LT("<0>を盗んだ!", string.Empty), apdat_.itemData_[rareScript[1]].name_);
                        }
                        if (rareScript[0] == 0x13)
                        {
                            message = StringUtil.Replace(Language.LT("<0>を盗んだ!", string.Empty), apdat_.equipData_[rareScript[1]].name_);
                        }
                        // The stolen treasure spawns at this fighter's position and is marked
                        // rare; rareDrop_ then blocks further steals and the random rare drop on
                        // death.
                        Treasure treasure = apdat_.stageMap_.AddTreasure(0, this.x_, this.y_, this.x_, this.y_, rareIndex);
                        treasure.rare_ = true;
                        treasure.equipId_ = bodyEquipData.id_;
                        treasure.ChangeState(0);
                        this.rareDrop_ = true;
                    }
                    StageHuman targetHuman = apdat_.battleHumans_.ElementAt(from);
                    apdat_.stageMap_.AddStageHistory(message, targetHuman, this, -1, -1);
                    apdat_.PlaySe(0x31);
                    scripts.RemoveElementAt(0);
                    return false;
                }
            }
            catch (System.Exception exception)
            {
                // Failures are logged with the opcode and swallowed; the method then returns true,
                // leaving the failed command at the head for the next call.
                Log.Info("Human scrId:" + scriptId + "\ttrace:" + trace, (System.Exception) null);
                Log.Info(exception);
            }
            finally
            {
                // Resetting both indices closes the insertion window that Script opened, so
                // commands added later by other code append normally.
                this.insertScriptIndex_ = -1;
                this.insertDelayScriptIndex_ = -1;
            }
            return true;
        }

        /// <summary>
        /// Inserts into script_ at insertScriptIndex_ when it is set, advancing it so several
        /// inserts keep their order: with the index at 1, adding a state then an attack gives
        /// [current, state, attack, older...]. Any other queue, including delayScript_, is always
        /// appended.
        /// </summary>
        public void AddCommand(Vector<int[]> scripts, int[] script)
        {
            if (scripts == this.script_)
            {
                if (this.insertScriptIndex_ == -1)
                {
                    scripts.AddElement(script);
                }
                else
                {
                    scripts.InsertElementAt(script, this.insertScriptIndex_);
                    this.insertScriptIndex_++;
                }
            }
            else
            {
                scripts.AddElement(script);
            }
        }

        public void AddCommandAttack(Vector<int[]> scripts, int to)
        {
            // Layout {0x10, target index in battleHumans_}; _script may swap the target if it has
            // died by the time the command runs.
            this.AddCommand(scripts, new int[] { 0x10, to });
        }

        public void AddCommandAttack2(Vector<int[]> scripts, int to)
        {
            this.AddCommand(scripts, new int[] { 0x16, to });
        }

        public void AddCommandDamage(Vector<int[]> scripts, int from, int damage, bool knockback, int skillId)
        {
            // Layout {0x11, source index, damage, knockback 0/1, skill id or -1}.
            this.AddCommand(scripts, new int[] { 0x11, from, damage, knockback ? 1 : 0, skillId });
        }

        public void AddCommandDamageDoku(Vector<int[]> scripts, int from, int damage)
        {
            this.AddCommand(scripts, new int[] { 0x13, from, damage });
        }

        public void AddCommandEvent(Vector<int[]> scripts, int evtId)
        {
            this.AddCommand(scripts, new int[] { 7, evtId });
        }

        public void AddCommandFlag(Vector<int[]> scripts, int flag)
        {
            this.AddCommand(scripts, new int[] { 8, flag });
        }

        public void AddCommandFlagOff(Vector<int[]> scripts, int bits)
        {
            this.AddCommand(scripts, new int[] { 10, bits });
        }

        public void AddCommandFlagOn(Vector<int[]> scripts, int bits)
        {
            this.AddCommand(scripts, new int[] { 9, bits });
        }

        public void AddCommandFukidashi(Vector<int[]> scripts, int fukidashiNo, int time)
        {
            this.AddCommand(scripts, new int[] { 6, fukidashiNo, time });
        }

        public void AddCommandIdle(Vector<int[]> scripts)
        {
            this.AddCommand(scripts, new int[] { 11 });
        }

        /// <summary>
        /// Float coordinates are truncated to int when stored, so fractional targets resolve to the
        /// whole-pixel position.
        /// </summary>
        public void AddCommandMove(Vector<int[]> scripts, float x, float y, int rapid)
        {
            this.AddCommand(scripts, new int[] { 0, (int) x, (int) y, rapid });
        }

        public void AddCommandMove(Vector<int[]> scripts, int x, int y, int rapid)
        {
            this.AddCommand(scripts, new int[] { 0, x, y, rapid });
        }

        public void AddCommandMove(Vector<int[]> scripts, int[] pos, int rapid)
        {
            this.AddCommand(scripts, new int[] { 0, pos[0], pos[1], rapid });
        }

        public void AddCommandMove2(Vector<int[]> scripts, float fx, float fy, float tx, float ty)
        {
            // Element 1 is MOVE2's step counter and must start at 0; all four coordinates are
            // truncated to ints.
            this.AddCommand(scripts, new int[] { 13, 0, (int) fx, (int) fy, (int) tx, (int) ty });
        }

        public void AddCommandNusumu(Vector<int[]> scripts, int from, int skillid)
        {
            this.AddCommand(scripts, new int[] { 0x15, from, skillid });
        }

        public void AddCommandRemove(Vector<int[]> scripts)
        {
            this.AddCommand(scripts, new int[] { 3 });
        }

        public void AddCommandRotate(Vector<int[]> scripts, int dir)
        {
            this.AddCommand(scripts, new int[] { 1, dir });
        }

        public void AddCommandScriptBind(Vector<int[]> scripts, int[] script)
        {
            // Prefixes the given script with opcode 12 so it runs through AppData.ExecuteScript
            // when it reaches the queue head.
            int[] command = new int[script.Length + 1];
            command[0] = 12;
            JSystem.Arraycopy(script, 0, command, 1, script.Length);
            this.AddCommand(scripts, command);
        }

        public void AddCommandSkillKouka(Vector<int[]> scripts, int from, int value, int num, int seikou_ritsu, int skillid)
        {
            // Uses tuikaKouka 0, the standalone form that writes history and knocks back on
            // success.
            this.AddCommand(scripts, new int[] { 0x12, from, value, num, seikou_ritsu, skillid, 0 });
        }

        public void AddCommandSkillKouka(Vector<int[]> scripts, int from, int value, int num, int seikou_ritsu, int skillid, bool tuika_kouka)
        {
            this.AddCommand(scripts, new int[] { 0x12, from, value, num, seikou_ritsu, skillid, tuika_kouka ? 1 : 0 });
        }

        public void AddCommandSkillKouka2(Vector<int[]> scripts, int skillId)
        {
            this.AddCommand(scripts, new int[] { 20, skillId });
        }

        public void AddCommandState(Vector<int[]> scripts, int state)
        {
            this.AddCommand(scripts, new int[] { 2, state });
        }

        public void AddCommandWait(Vector<int[]> scripts, int wait)
        {
            // Waits default to freezing the animation (stopAnimation true).
            this.AddCommandWait(scripts, wait, true);
        }

        public void AddCommandWait(Vector<int[]> scripts, int wait, bool stopAnimation)
        {
            this.AddCommand(scripts, new int[] { 4, wait, stopAnimation ? 1 : 0 });
        }

        public void AddParamDokuKaihuku(int wait)
        {
            // Param entries are {type, elapsed 0, wait, value}; the cure types carry no value.
            this.params_.AddElement(new int[] { 1, 0, wait, 0 });
        }

        public void AddParamDokuPiyoPiyoKaihuku(int wait)
        {
            this.params_.AddElement(new int[] { 3, 0, wait, 0 });
        }

        public void AddParamKaihuku(int value, int wait)
        {
            // Heals value hp once UpdateParameter has counted wait down.
            this.params_.AddElement(new int[] { 0, 0, wait, value });
        }

        public void AddParamKaihukuMP(int value, int wait)
        {
            // Type 4 restores MP while henshin and henshin points otherwise.
            this.params_.AddElement(new int[] { 4, 0, wait, value });
        }

        public void AddParamPiyoPiyoKaihuku(int wait)
        {
            this.params_.AddElement(new int[] { 2, 0, wait, 0 });
        }

        /// <summary>
        /// Picks targets and delegates to the three-argument Attack. A resident attacking normally
        /// with a positive 0x40 effect hits every living opponent at once, unlike the staggered
        /// ATTACK command; enemies aim at GetAttackRandomResident and only switch to the attack
        /// pose for a normal attack.
        /// </summary>
        public void Attack(bool use_skill)
        {
            if (this.type_ == 0)
            {
                if (!use_skill)
                {
                    int skillKoukaValue = this.GetSkillKoukaValue(0x40L);
                    if (skillKoukaValue > 0)
                    {
                        for (int i = 0; i < apdat_.battleHumans_.Size(); i++)
                        {
                            StageHuman human = apdat_.battleHumans_.ElementAt(i);
                            if (human.type_ == this.type_)
                            {
                                continue;
                            }
                            if ((human.GetHp() <= 0) || human.IsDeath())
                            {
                                continue;
                            }
                            this.Attack(human, use_skill);
                        }
                    }
                    else
                    {
                        this.Attack(apdat_.stageMap_.GetAttackEnemy(), use_skill);
                    }
                }
                else
                {
                    this.Attack(apdat_.stageMap_.GetAttackEnemy(), use_skill);
                }
            }
            else
            {
                StageHuman target = this.GetAttackRandomResident();
                this.Attack(target, use_skill, !use_skill);
            }
        }

        public bool Attack(StageHuman target, bool use_skill)
        {
            // Always switches this fighter into attack state 3.
            return this.Attack(target, use_skill, true);
        }

        /// <summary>
        /// Resolves one attack on target and returns whether it landed. With use_skill and full MP,
        /// the MP is emptied and the skill is handed to stageMap_.UseSkill, returning false;
        /// otherwise a critical roll, an evasion roll and CalcDamage/Damage follow, and a surviving
        /// resident then gains MP or henshin points.
        /// </summary>
        public bool Attack(StageHuman target, bool use_skill, bool change_attack_state)
        {
            bool hit = false;
            if (target == null)
            {
                return hit;
            }
            if (change_attack_state)
            {
                this.ChangeState(3, 0, false);
            }
            bool allowGetUp = true;
            SkillData skill = null;
            if ((this.GetMp() == this.GetMpMax()) && use_skill)
            {
                if (this.type_ == 1)
                {
                    skill = this.enemySkill_;
                }
                else
                {
                    skill = this.GetSkill();
                }
                this.SetMp(0);
                apdat_.stageMap_.UseSkill(this, target, skill);
                return hit;
            }
            // A target in mid-attack (state 3) takes the hit without its state changing, so its
            // attack is not interrupted.
            if (target.state_ == 3)
            {
                allowGetUp = false;
            }
            target.SetFukidashi(-1, -1, 0);
            bool critical = false;
            // Equipment affinity shifts the critical chance: GOOD adds 20 points and BAD halves
            // it, so a base of 10 becomes 30 or 5. A critical also needs the power gauge at 75
            // percent or more.
            int criticalRatio = this.GetCritical();
            int equipAffinity = this.GetEquipAffinity(this, target);
            if (equipAffinity == 0)
            {
                criticalRatio += 20;
            }
            if (equipAffinity == 1)
            {
                criticalRatio /= 2;
            }
            if (((skill == null) && (this.GetPowerGaugeRatio() >= 75)) && (AppData.Random(100) < criticalRatio))
            {
                critical = true;
            }
            bool evaded = false;
            // Evasion is rolled only for normal attacks on a target without a piyopiyo effect, and
            // not while the attacker is in knockback; the target's kaihi is halved on GOOD
            // affinity and raised by 20 on BAD.
            if ((!use_skill && !target.IsPiyoPiyo()) && (this.state_ != 4))
            {
                int kaihi = target.GetKaihi();
                if (equipAffinity == 0)
                {
                    kaihi /= 2;
                }
                if (equipAffinity == 1)
                {
                    kaihi += 20;
                }
                if (AppData.Random(100) < kaihi)
                {
                    evaded = true;
                }
            }
            if (evaded)
            {
                int x = target.headCenterX_ + AppData.Random2(10);
                int y = ((int) target.y_) + (target.headOffY_ / 2);
                x += AppData.Random2(6);
                y += AppData.Random2(0x10);
                apdat_.AddEffectGuard(apdat_.frmStage_.effects_, x, y, 0);
                apdat_.PlaySe(0x2c);
                // A dodged hit from a non-robot resident breaks the combo chain.
                if ((this.type_ == 0) && !BitUtil.Check(this.flag_, FLAG_ROBOT))
                {
                    apdat_.stageMap_.comboLastAttackElement_ = -1;
                    apdat_.stageMap_.comboNum_ = 0;
                    apdat_.stageMap_.comboFrame_ = 0;
                }
            }
            else
            {
                int fukiType = AppData.Random(3);
                int fukiX = ((int) this.x_) + AppData.Random2(0x18);
                int fukiY = this.headTopY_ + AppData.Random2(12);
                if (BitUtil.Check(this.flag_, FLAG_KYODAIKA))
                {
                    // A kyodaika fighter's SpFuki effect is placed at a fixed spot relative to the
                    // centred stage rather than at its own position.
                    fukiX = 15 + ((GameView.GetInstance().GetGameWidth() - StageForm.STAGE_W) / 2) + AppData.Random2(0x24) + 0x3d;
                    fukiY = 0x98 + AppData.Random2(12) - 70;
                }
                if (!BitUtil.Check(this.flag_, FLAG_KYODAIKA))
                {
                    // SpFuki effects appear for every enemy hit, but for resident hits only on a
                    // critical.
                    if ((this.type_ != 0) || ((this.type_ == 0) && critical))
                    {
                        apdat_.AddEffectSpFuki(apdat_.frmStage_.effects_, fukiX, fukiY, 0x1a + fukiType);
                    }
                }
                int damage = this.CalcDamage(target, critical, true, skill);
                target.Damage(this, damage, allowGetUp, critical, false, true, skill, false);
                hit = true;
            }
            // A surviving resident gains 5 MP per attack while henshin, unless the target is in
            // knockback, or otherwise 5 henshin points when it has equipment in slot 0; this
            // applies whether or not the hit landed.
            if ((this.type_ == 0) && (this.GetHp() > 0))
            {
                if (this.IsHenshin())
                {
                    if (target.state_ != 4)
                    {
                        this.AddMp(5);
                    }
                }
                else if (this.human_.equip_[0] != null)
                {
                    this.AddHenshinPoint(5);
                }
            }
            return hit;
        }

        /// <summary>
        /// Cost of one action in gauge units: the frame limit times a percentage from
        /// BASE_FRAME_POWER_SUB for the current level, plus half again while kyodaika, never below
        /// 1. A limit of 100 with a table value of 60 costs 60, or 90 while kyodaika. The floor of
        /// 1 keeps an empty gauge from firing.
        /// </summary>
        public int GetPowerGaugeSubValue()
        {
            int subValue = (this.GetSpeedPowerFrameLimit() * EquipData.BASE_FRAME_POWER_SUB[this.GetSpeedPowerLevel()]) / 100;
            if (BitUtil.Check(this.flag_, FLAG_KYODAIKA))
            {
                subValue += (subValue * 50) / 100;
            }
            if (subValue <= 0)
            {
                subValue = 1;
            }
            return subValue;
        }

        public void SetPowerBusokuEffect()
        {
            // Shown only while the resident stands exactly on its assigned slot, so it is skipped
            // while the fighter is still drifting back; event 0x16 runs the first time only.
            int index = apdat_.battleResidents_.IndexOf(this);
            float[] residentPos = StageMap.GetResidentPos(index, apdat_.battleResidents_.Size());
            if ((residentPos[0] != this.x_) || (residentPos[1] != this.y_))
            {
                return;
            }
            int x = this.headCenterX_;
            int y = ((int) this.y_) + this.headOffY_;
            apdat_.AddEffectStageObjAnimation(apdat_.frmStage_.effects_, 9, x, y, 0);
            if (!apdat_.CheckAlreadyEvent(0x16))
            {
                apdat_.ExecEvent(0x16, null, null);
            }
        }

        public void AddHp(int add)
        {
            // Starts the 16-frame hp bar animation from the old value and caps the result at
            // GetHpMax.
            this.oldHp_ = this.human_.hp_;
            this.hpEffFrame_ = 0x10;
            this.human_.hp_ = AppData.ClampMax(this.human_.hp_ + add, this.GetHpMax());
        }

        public void SubHp(int sub)
        {
            // Floors hp at 0 and also starts the second hp timer hpEffFrame2_.
            this.oldHp_ = this.human_.hp_;
            this.hpEffFrame_ = 0x10;
            this.hpEffFrame2_ = 0x10;
            this.human_.hp_ = AppData.ClampMin(this.human_.hp_ - sub, 0);
        }

        public void SetHp(int val)
        {
            // Clears the bar animation so the new value shows at once; only the upper bound is
            // enforced.
            this.hpEffFrame_ = 0;
            this.human_.hp_ = AppData.ClampMax(val, this.GetHpMax());
        }

        public int AddHenshinPoint(int add)
        {
            // The bar animation starts only for gains other than 1 and other than exactly the
            // maximum, so Update's per-call +1 trickle and an instant fill do not restart it. The
            // total is capped at GetHenshinPointMax.
            if ((add != 1) && (add != this.GetHenshinPointMax()))
            {
                this.oldHenshin_ = this.human_.henshinPoint_;
                this.henshinEffFrame_ = 0x10;
            }
            this.human_.henshinPoint_ = AppData.ClampMax(this.human_.henshinPoint_ + add, this.GetHenshinPointMax());
            return this.human_.henshinPoint_;
        }

        public void SetHenshinPoint(int value)
        {
            // Sets the raw value without a cap and cancels the bar animation.
            this.henshinEffFrame_ = 0;
            this.human_.henshinPoint_ = value;
        }

        public int GetHenshinPoint()
        {
            return this.human_.henshinPoint_;
        }

        public int GetHenshinPointMax()
        {
            return this.GetSpeedHenshinCount();
        }

        public int AddMp(int add)
        {
            // Same rule as AddHenshinPoint, capped at GetMpMax.
            if ((add != 1) && (add != this.GetMpMax()))
            {
                this.oldMp_ = this.human_.mp_;
                this.mpEffFrame_ = 0x10;
            }
            this.human_.mp_ = AppData.ClampMax(this.human_.mp_ + add, this.GetMpMax());
            return this.human_.mp_;
        }

        public void SetMp(int value)
        {
            // Sets MP without a cap and cancels the bar animation.
            this.mpEffFrame_ = 0;
            this.human_.mp_ = value;
        }

        public void AddSkillKouka(int from, int value, int frame, int id)
        {
            SkillData skillData = apdat_.skillData_[id];
            // Skills matching 0x44 do not stack: existing effects whose skill matches the new
            // skill's typeFlag_ are removed before the new entry {from, value, frame, id} is
            // appended.
            if (skillData.CheckTypeFlag(0x44L))
            {
                this.RemoveSkillKouka(skillData.typeFlag_);
            }
            this.skillKouka_.AddElement(new int[] { from, value, frame, id });
        }

        public void RemoveSkillKouka(long flag)
        {
            // Walks backward so removing an entry does not skip the one after it.
            for (int i = this.skillKouka_.Size() - 1; i >= 0; i--)
            {
                int[] kouka = this.skillKouka_.ElementAt(i);
                SkillData skillData = apdat_.skillData_[kouka[3]];
                if (skillData.CheckTypeFlag(flag))
                {
                    this.skillKouka_.RemoveElementAt(i);
                }
            }
        }

        public void AddTreasure(int type, int value, int num)
        {
            // Type 0 drops an item at the fighter's feet, type 1 scatters num coins worth value
            // each through AddCoin (skipped for value -1 or num below 1), and type 2 hands value
            // straight to the stage; other types do nothing.
            switch (type)
            {
                case 0:
                    apdat_.stageMap_.AddTreasure(type, this.x_, this.y_, this.x_, this.y_, value);
                    return;

                case 1:
                    if ((value != -1) && (num > 0))
                    {
                        this.AddCoin(value, num);
                    }
                    return;

                case 2:
                    apdat_.stageMap_.AddTreasure(type, value);
                    return;
            }
        }

        public void AddCoin(int value, int num)
        {
            // Spreads num coins evenly around the fighter, 360/num degrees apart: 80 px out for 6
            // or more coins, and for fewer a random start angle that is a multiple of 30 and a
            // random radius of 16 to 39. Three coins starting at 60 land at 60, 180 and 300
            // degrees. num must be positive.
            int fewCoins = 6;
            int angleStep = 360 / num;
            int angleOffset = 0;
            if (num < fewCoins)
            {
                angleOffset = AppData.Random(fewCoins) * 30;
            }
            for (int i = 0; i < num; i++)
            {
                int angle = angleOffset + (angleStep * i);
                double radian = (((double) angle) / 180.0) * 3.1415926535897931;
                int distance = 80;
                if (num < fewCoins)
                {
                    distance = 0x10 + AppData.Random(0x18);
                }
                double dx = distance * JMath.Cos(radian);
                double dy = distance * JMath.Sin(radian);
                // The vertical offset is divided by 3, flattening the ring of coins onto the
                // floor.
                apdat_.stageMap_.AddTreasure(1, this.x_, this.y_, (float) (this.x_ + dx), (float) (this.y_ + (dy / 3.0)), value);
            }
        }

        public bool Action()
        {
            // Puts the fighter into waiting state 2 when the map is cleared or when it is an
            // enemy; a resident on an uncleared map keeps its state.
            if (apdat_.stageMap_.IsClearMap())
            {
                this.ChangeState(2, 0, false);
                return true;
            }
            if (this.type_ == 1)
            {
                this.ChangeState(2, 0, false);
                return true;
            }
            return true;
        }

        public StageHuman GetNearEnemy()
        {
            // Closest living, visible opponent by horizontal distance only; on a tie the earlier
            // one in battleHumans_ is kept, and null is returned when none qualifies.
            StageHuman nearest = null;
            for (int i = 0; i < apdat_.battleHumans_.Size(); i++)
            {
                StageHuman human = apdat_.battleHumans_.ElementAt(i);
                if ((human.GetHp() <= 0) || !human.Visible() || human.IsDeath())
                {
                    continue;
                }
                if (human.type_ == this.type_)
                {
                    continue;
                }
                if (nearest == null)
                {
                    nearest = human;
                }
                else if (JMath.Abs(nearest.x_ - this.x_) > JMath.Abs(human.x_ - this.x_))
                {
                    nearest = human;
                }
            }
            return nearest;
        }

        public int CalcDamage(StageHuman target, bool critical, bool power_gauge)
        {
            return this.CalcDamage(target, critical, power_gauge, null);
        }

        /// <summary>
        /// Builds raw power (ninki for skills, power otherwise), applies element affinity, runs
        /// power and the target's defence through a curve, adds an equipment bonus, randomises,
        /// subtracts elemental guards, adds a combo bonus, and floors at 1.
        /// </summary>
        public int CalcDamage(StageHuman target, bool critical, bool power_gauge, SkillData skill)
        {
            int power = this.GetPower();
            if (skill != null)
            {
                // Skills scale from ninki; a type-1 skill further takes skill.value_ percent, so
                // ninki 200 with value 150 gives 300.
                power = this.GetNinki();
                if ((skill != null) && skill.CheckTypeFlag(1L))
                {
                    power = (power * skill.value_) / 100;
                }
            }
            else
            {
                // Without a skill, an active 0x40 effect scales power by its total percent, so a
                // total of 80 gives 80 percent power.
                int skillKoukaValue = this.GetSkillKoukaValue(0x40L);
                if (skillKoukaValue > 0)
                {
                    power = (power * skillKoukaValue) / 100;
                }
            }
            int defence = target.GetDefence();
            int element = this.GetElement();
            if ((skill != null) && (skill.element_ != -1))
            {
                element = skill.element_;
            }
            // A skill's own element overrides the attacker's; GOOD affinity makes power 150
            // percent and BAD 50 percent, with integer division.
            int elementAffinity = this.GetElementAffinity(element, target.GetElement());
            if (elementAffinity == 0)
            {
                power = (power * 150) / 100;
            }
            else if (elementAffinity == 1)
            {
                power = (power * 50) / 100;
            }
            float damage = 0f;
            // Curve: power/5 − defence/6 + (power/2)/(defence/5). Power 100 against defence 50
            // gives 20 − 8.33 + 5 = 16.67; a negative result is clamped to 0 before bonuses.
            float baseDamage = ((((float) power) / 5f) - (defence / 6f)) + ((power / 2f) / (((float) defence) / 5f));
            if (baseDamage < 0f)
            {
                baseDamage = 0f;
            }
            damage += baseDamage;
            // Residents add their slot-0 equipment level + 10; enemies add power/8 minus a share
            // that grows once defence exceeds 100.
            if (this.human_.equip_[0] != null)
            {
                if (this.type_ == 0)
                {
                    damage += this.human_.equip_[0].level_ + 10;
                }
                else
                {
                    damage += (float) ((power / 8) - ((power / 0x10) * (AppData.ClampMin(defence - 100, 0) / (power * 3.0))));
                }
            }
            // Random factor of 80 to 99 percent.
            int ratio = AppData.Random(20) + 80;
            damage = (damage * ratio) / 100f;
            int guard = 0;
            // The target's 0x400000 effects guard only when their skill element equals the
            // attacker's own element, not a skill's, summing their values into a percent cut: 30
            // leaves 70 percent, and 100 or more leaves nothing until the floor of 1 applies.
            Vector<int[]> skillKouka = target.GetSkillKouka(0x400000L);
            for (int i = 0; i < skillKouka.Size(); i++)
            {
                int[] kouka = skillKouka.ElementAt(i);
                SkillData koukaSkill = apdat_.skillData_[kouka[3]];
                if (koukaSkill.element_ == this.GetElement())
                {
                    guard += kouka[1];
                }
            }
            if (guard > 0)
            {
                ratio = AppData.ClampMin(100 - guard, 0);
                damage = (damage * ratio) / 100f;
            }
            // A henshin resident continuing a combo in the same element gains 20 percent per combo
            // count, at least 1 damage; a combo of 3 adds 60 percent.
            if (((this.type_ == 0) && this.IsHenshin()) && (apdat_.stageMap_.comboNum_ > 0))
            {
                int comboBonus = 0;
                if (skill != null)
                {
                    if (skill.element_ == apdat_.stageMap_.comboLastAttackElement_)
                    {
                        comboBonus = 20 * apdat_.stageMap_.comboNum_;
                    }
                }
                else if (this.GetElement() == apdat_.stageMap_.comboLastAttackElement_)
                {
                    comboBonus = 20 * apdat_.stageMap_.comboNum_;
                }
                if (comboBonus > 0)
                {
                    float bonusDamage = (damage * comboBonus) / 100f;
                    if (bonusDamage < 1f)
                    {
                        bonusDamage = 1f;
                    }
                    damage += bonusDamage;
                }
            }
            if (damage < 1f)
            {
                damage = 1f;
            }
            // Event 0x1d runs the first time any attack has GOOD or BAD element affinity.
            if ((elementAffinity == 0) || (elementAffinity == 1))
            {
                if (!apdat_.CheckAlreadyEvent(0x1d))
                {
                    apdat_.ExecEvent(0x1d, null, null);
                }
            }
            // Truncates toward zero; the earlier floor keeps the result at least 1.
            return (int) damage;
        }

        public void Control()
        {
            // State logic runs only while script_ is empty, so queued commands always take
            // priority; states 2, 6, 7 and 20 and any state without a branch do nothing here.
            if (this.script_.Size() > 0)
            {
                return;
            }
            if (this.state_ == 0)
            {
                this.Action();
            }
            else if ((this.state_ == 6) || (this.state_ == 2))
            {
            }
            else if (this.state_ == 0x12)
            {
                // Kyodaika state: the fighter is pinned to enemy slot 0 at a fixed floor y,
                // size-2+ bodies are shifted and equipment offsets added, and overwriteScale_
                // eases from normal to 5 times (3 times for size 2 or more) over 20 frames; after
                // frame 30 it returns to state 2.
                float[] enemyPos = StageMap.GetEnemyPos(0, 1);
                float posX = enemyPos[0];
                float posY = 180 + (StageForm.VIEW_H - 0xda);
                this.x_ = posX;
                this.y_ = posY;
                int size = this.GetSize();
                int scaleRate = 5;
                if (size >= 2)
                {
                    scaleRate = 3;
                }
                if (size >= 2)
                {
                    this.x_ -= 37f;
                    this.y_ += 22f;
                }
                this.x_ += this.human_.equip_[0].equipData_.kyodaikaOffX_;
                this.y_ += this.human_.equip_[0].equipData_.kyodaikaOffY_;
                this.overwriteScale_ = Graph.Easing(this.GetScale(), this.GetScale() * scaleRate, 20, this.frame_, 0);
                if (this.frame_ > 30)
                {
                    this.ChangeState(2, 0, false);
                }
            }
            else if (this.state_ == 0x11)
            {
                // Gattaiwaza timing: each living resident contributes 3 hits, one hit every 4
                // frames from frame 20. With 2 residents there are 6 hits on frames 20 to 40, and
                // the stage switches to its state 8 at frame 74 (20 + 24 + 20 + 10).
                Vector<StageHuman> residents = apdat_.stageMap_.GetAliveResidentList();
                int hitCount = residents.Size() * 3;
                int endFrame = (20 + (hitCount * 4)) + 20;
                endFrame += 10;
                if (this.frame_ == endFrame)
                {
                    apdat_.frmStage_.ChangeState(8);
                }
                else if ((this.frame_ >= 20) && (this.frame_ < (20 + (hitCount * 4))))
                {
                    // Only the first living resident deals the hits, so each hit lands once
                    // however many residents are in this state.
                    if (residents.FirstElement() == this)
                    {
                        int hitFrame = this.frame_ - 20;
                        if ((hitFrame % 4) == 0)
                        {
                            Vector<StageHuman> enemies = apdat_.stageMap_.GetEnemies();
                            for (int i = 0; i < enemies.Size(); i++)
                            {
                                StageHuman enemy = enemies.ElementAt(i);
                                if (!enemy.Visible() || enemy.IsDeath())
                                {
                                    continue;
                                }
                                // Power comes from kichiEquipData_[0]'s effect value rather than
                                // from any fighter, through the same curve as CalcDamage plus
                                // power/8, randomised to 80 to 99 percent, minimum 1.
                                int power = apdat_.kichiEquipData_[0].GetKoukaValue();
                                int defence = enemy.GetDefence();
                                float baseDamage = ((((float) power) / 5f) - (defence / 6f)) + ((power / 2f) / (((float) defence) / 5f));
                                if (baseDamage < 0f)
                                {
                                    baseDamage = 0f;
                                }
                                float totalDamage = 0f;
                                totalDamage += baseDamage + (power / 8);
                                int ratio = AppData.Random(20) + 80;
                                totalDamage = (totalDamage * ratio) / 100f;
                                if (totalDamage < 1f)
                                {
                                    totalDamage = 1f;
                                }
                                int damage = (int) totalDamage;
                                // The credited attacker rotates through the residents one hit at a
                                // time: hit 0 goes to resident 0, hit 1 to resident 1, wrapping
                                // around.
                                StageHuman attacker = residents.ElementAt((hitFrame / 4) % residents.Size());
                                // These hits pass gattaiwaza true, so Damage does not kill;
                                // enemies left at 0 hp are finished by the branch below.
                                enemy.Damage(attacker, damage, true, false, true, false);
                            }
                        }
                    }
                }
                else
                {
                    // Outside the hit window, visible enemies at 0 hp that are not yet in state 5
                    // or 6 are killed with this fighter as the source.
                    Vector<StageHuman> enemies = apdat_.stageMap_.GetEnemies();
                    for (int j = 0; j < enemies.Size(); j++)
                    {
                        StageHuman enemy = enemies.ElementAt(j);
                        if (!enemy.Visible())
                        {
                            continue;
                        }
                        if ((enemy.GetHp() <= 0) && (enemy.state_ != 5) && (enemy.state_ != 6))
                        {
                            enemy.KillHuman(this);
                        }
                    }
                }
            }
            else if (this.state_ == 3)
            {
                // The attack pose lasts 5 frames before returning to state 2.
                int attackFrame = 5;
                if (this.frame_ >= attackFrame)
                {
                    this.ChangeState(2, 0, false);
                }
            }
            else if (this.state_ == 4)
            {
                // Knockback arc: frames 0 to 15 follow a 16-frame parabola rising 30 above the
                // start height, with the base dropping to 0 after frame 8; frames 16 to 23 add an
                // 8-frame bounce of 12; then z_ eases back to 0 and the fighter returns to state 2
                // once grounded.
                if (this.frame_ < 0x10)
                {
                    int step = this.frame_;
                    float baseZ = this.oldZ_;
                    if (step > 8)
                    {
                        baseZ = 0f;
                    }
                    this.z_ = baseZ + AppData.GetParabolaValue((this.oldZ_ - baseZ) + 30f, 0x10, step);
                    // Residents outside kyodaika also slide back toward their slot during the
                    // first bounce.
                    if ((!apdat_.stageMap_.kyodaika_ && (this.type_ == 0)) && !BitUtil.Check(this.flag_, FLAG_ROBOT))
                    {
                        float[] residentPos = StageMap.GetResidentPos(apdat_.battleResidents_.IndexOf(this), apdat_.battleResidents_.Size());
                        if (this.x_ != residentPos[0])
                        {
                            this.x_ += ((residentPos[0] - this.x_) / 16f) * step;
                        }
                        if (this.y_ != residentPos[1])
                        {
                            this.y_ += ((residentPos[1] - this.y_) / 16f) * step;
                        }
                    }
                }
                else if (this.frame_ < 0x18)
                {
                    int step = this.frame_ - 0x10;
                    this.z_ = AppData.GetParabolaValue(12f, 8, step);
                }
                else if (this.z_ == 0f)
                {
                    this.ChangeState(2, 0, false);
                }
                else
                {
                    this.z_ = Graph.Easing(this.z_, 0f, 10f, (float) (this.frame_ - 0x18), 80f);
                }
            }
            else if (this.state_ == 5)
            {
                // Pre-death fling: residents are thrown right and enemies left, 120 px over 16
                // frames (7.5 per frame), then 32 px over 8 and 16 px over 6 with shrinking hops;
                // at frame 40 the fighter either turns kyodaika (when KillHuman set
                // FLAG_KYODAIKA_PRE) or enters state 6.
                int direction = (this.type_ == 0) ? 1 : -1;
                if (this.frame_ == 1)
                {
                    if (this.type_ == 0)
                    {
                        apdat_.PlaySe(20);
                    }
                    else
                    {
                        apdat_.PlaySe(0x15);
                    }
                }
                if (this.frame_ < 0x10)
                {
                    int step = this.frame_;
                    this.x_ += ((direction * 60) * 2) / 16f;
                    this.z_ = this.oldZ_ + AppData.GetParabolaValue(50f, 0x10, step);
                }
                else if (this.frame_ < 0x18)
                {
                    int step = this.frame_ - 0x10;
                    this.x_ += ((direction * 0x10) * 2) / 8f;
                    this.z_ = this.oldZ_ + AppData.GetParabolaValue(16f, 8, step);
                }
                else if (this.frame_ < 30)
                {
                    int step = this.frame_ - 0x18;
                    this.x_ += ((direction * 8) * 2) / 6f;
                    this.z_ = this.oldZ_ + AppData.GetParabolaValue(6f, 6, step);
                }
                else if (this.frame_ >= 40)
                {
                    if (BitUtil.Check(this.flag_, FLAG_KYODAIKA_PRE))
                    {
                        this.ToKyodaika();
                    }
                    else
                    {
                        this.ChangeState(6, 0, false);
                    }
                    this.z_ = 0f;
                }
            }
            else if ((this.state_ == 7) || (this.state_ == 20))
            {
            }
            else if (this.state_ == 14)
            {
                // State 14: on frame 1 the skill is chosen into enemySkill_, an animation is shown
                // at twice the scale, and fukidashi 1000 + skill id is set; once frame_ reaches
                // twice that animation's length the skill attack fires through Attack(true).
                int maxFrame = apdat_.resStageObj_.seb[0x13].GetMaxFrame();
                if (this.frame_ == 1)
                {
                    int scale = (200 * this.GetScale(true)) / 100;
                    this.enemySkill_ = this.GetSkill();
                    apdat_.AddEffectStageObjAnimation(apdat_.frmStage_.effects_, 0x13, (int) this.x_, (int) this.y_, scale, 0);
                    this.SetFukidashi(0x3e8 + this.enemySkill_.id_, 40, maxFrame - 2);
                }
                else if (this.frame_ >= (maxFrame * 2))
                {
                    this.Attack(true);
                }
            }
            else if (this.state_ == 0x13)
            {
                // Escape: x_ eases to −100 over 10 frames, then hp is zeroed, the fighter is
                // hidden in state 1 and marked FLAG_ESCAPED; IsDeath already counts it as dead
                // during the slide.
                this.x_ = Graph.Easing(this.x_, -100f, 10f, (float) this.frame_, -80f);
                if (this.frame_ >= 10)
                {
                    this.SetHp(0);
                    this.ChangeState(1, 0, false);
                    this.flag_ = BitUtil.On(this.flag_, FLAG_ESCAPED);
                }
            }
        }

        /// <summary>
        /// Swaps FLAG_KYODAIKA_PRE for FLAG_KYODAIKA first, so GetHpMax applies the kyodaika hp
        /// bonus and InitSkill adds its extra 0x40 skill. The rest runs only while frmStage_ is in
        /// state 0: equipment level rises by the stage bonus capped at 500, hp refills, queues are
        /// replaced by a 30-frame wait then state 0x12, and type-4 and type-2 effects are removed.
        /// </summary>
        public void ToKyodaika()
        {
            this.flag_ = BitUtil.Off(this.flag_, FLAG_KYODAIKA_PRE);
            this.flag_ = BitUtil.On(this.flag_, FLAG_KYODAIKA);
            if (apdat_.frmStage_.state_ == 0)
            {
                this.human_.equip_[0].level_ = AppData.ClampMax(this.human_.equip_[0].level_ + apdat_.currentStage_.kyodaikaLevelBonus_, 500);
                this.SetHp(this.GetHpMax());
                apdat_.frmStage_.ChangeState(9);
                this.ClearScript();
                this.ClearDelayScript();
                this.AddCommandWait(this.script_, 30);
                this.AddCommandState(this.script_, 0x12);
                this.RemoveSkillKouka(4L);
                this.RemoveSkillKouka(2L);
                this.InitSkill();
            }
        }

        /// <summary>
        /// A 60-by-60 box scaled by the character scale, its top-left 30 left of and 60 above the
        /// drawn point; scale 200 gives a 120-square box from x−60, y−120. It reads paintInfo_, so
        /// UpdatePaintInfo must have run first.
        /// </summary>
        public int[] GetBoundingRect()
        {
            int scale = this.GetCharacter().GetScale();
            this._boundingrect[0] = this.paintInfo_[0][5] + ((-30 * scale) / 100);
            this._boundingrect[1] = this.paintInfo_[0][6] + ((-60 * scale) / 100);
            this._boundingrect[2] = (60 * scale) / 100;
            this._boundingrect[3] = (60 * scale) / 100;
            return this._boundingrect;
        }

        /// <summary>
        /// Fills paintInfo_[0] for this frame and recomputes the head anchor: smoothed position
        /// from GetDrawX/GetDrawY, the sequence from the state plus dir_, hit shakes, the frame
        /// wrapped to the sequence length, and the head located from the last sprite of that frame.
        /// </summary>
        public void UpdatePaintInfo(int offsetX, int offsetY)
        {
            data.Character character = this.GetCharacter();
            kairo.unity.ui.ResourceManager resource = apdat_.GetBodyResource(this.characterIndex_);
            int drawX = this.GetDrawX();
            int drawY = this.GetDrawY();
            int scale = this.GetScale(true);
            int head = 0;
            if (this.IsHenshin())
            {
                head = this.GetHead();
            }
            int[] info = this.paintInfo_[0];
            info[1] = -1;
            info[0] = 0x10;
            info[5] = drawX + offsetX;
            // Slot 6 lifts the sprite by z_, while slot 2 keeps the ground y.
            info[6] = (drawY + offsetY) - ((int) this.z_);
            info[2] = drawY + offsetY;
            info[3] = 20 + this.dir_;
            info[4] = this.GetFrame();
            if (MyConfig.IS_CAPTURE)
            {
                info[5] += (GameView.GetInstance().GetGameWidth() - StageForm.not_capture_width_) / 2;
            }
            if (character.type_ == 1)
            {
                info[2] -= 15;
            }
            // Scales under 100 push slot 2 to 1000.
            if (scale < 100)
            {
                info[2] = 1000;
            }
            if (this.overwriteSeb_ != -1)
            {
                info[3] = this.overwriteSeb_;
            }
            else if (this.state_ == 0)
            {
                info[3] = this.dir_;
            }
            else if (this.state_ == 3)
            {
                // Attack frames are clamped at the last frame so the pose holds instead of
                // looping.
                info[3] = 0x90 + this.dir_;
                if (info[4] >= apdat_.resBodyBattle_.seb[info[3]].GetMaxFrame())
                {
                    info[4] = apdat_.resBodyBattle_.seb[info[3]].GetMaxFrame() - 1;
                }
            }
            else if (this.state_ == 14)
            {
                info[3] = 0x94 + this.dir_;
                info[4] = 0;
            }
            else if (this.state_ == 15)
            {
                info[3] = 0x90 + this.dir_;
                info[4] = 0;
                if (this.frame_ >= 20)
                {
                    info[4] = resource.seb[info[3]].GetMaxFrame() - 1;
                }
            }
            else if (this.state_ == 4)
            {
                info[3] = 0x8c + this.dir_;
                info[4] = 0;
            }
            else if (this.state_ == 2)
            {
                info[3] = 0x94 + this.dir_;
            }
            else if (this.state_ == 5)
            {
                info[3] = 0x8c + this.dir_;
                info[4] = 0;
            }
            else if (this.state_ == 7)
            {
                // State 7 repeats the pose recorded before it began.
                info[3] = this._lastSeb;
                info[4] = this._lastSebFrame;
            }
            else if (this.state_ == 20)
            {
                info[3] = 0x94 + this.dir_;
                info[4] = 0;
                // Jitters x by 2 px on odd frames.
                info[5] += (this.frame_ % 2) * 2;
            }
            else if (this.state_ == 0x11)
            {
                if (this.frame_ < 20)
                {
                    info[3] = this.dir_;
                    info[4] = 0;
                }
                else
                {
                    info[3] = 0x90 + this.dir_;
                    info[4] = 2;
                }
            }
            else if (this.state_ == 0x13)
            {
                info[3] = 0x94 + this.dir_;
                info[4] = 0;
            }
            if ((this.state_ != 0x11) && this.IsPiyoPiyo())
            {
                info[4] = 0;
            }
            if (this.damageFrame_ > 0)
            {
                if (this.type_ == 0)
                {
                    // Resident hit shake: shake counts 0 to 9 as damageFrame_ falls from 10; the
                    // first 6 steps ease the offset from 1 toward 32 and the last 4 ease it from
                    // 32 back toward 0. State 2 also freezes on frame 0 during the shake.
                    int shake = 10 - this.damageFrame_;
                    if (shake < 6)
                    {
                        info[5] += Graph.Easing(1, 32, 6, shake, 80);
                    }
                    else
                    {
                        info[5] += Graph.Easing(32, 0, 4, shake - 6, -80);
                    }
                    if (this.state_ == 2)
                    {
                        info[4] = 0;
                    }
                }
                else
                {
                    // Enemies only shift 2 px left while hit.
                    info[5] -= 2;
                }
            }
            if (this.IsHenshin())
            {
                // Henshin fighters draw from the battle-body resource, so the sequence chosen
                // above is looked up there.
                resource = apdat_.resBodyBattle_;
            }
            if (info[3] != -1)
            {
                // A sequence absent from the resource falls back to standing sequence 1 when
                // facing right and 2 otherwise, and the frame is then wrapped to that sequence's
                // length.
                if (resource.seb[info[3]] == null)
                {
                    info[3] = (this.dir_ == 1) ? 1 : 2;
                }
                info[4] = info[4] % resource.seb[info[3]].GetMaxFrame();
                int[][] sprites = resource.seb[info[3]].GetSprites(info[4]);
                int[] sprite = sprites[sprites.Length - 1];
                // The head anchor uses the last sprite's [6] and [7] offsets, adding GetHead for
                // henshin bodies and scaling the vertical part; headOffY_ is measured from the
                // ground point.
                this.headCenterX_ = (info[5] - offsetX) + sprite[6];
                this.headTopY_ = (info[6] - offsetY) + (((sprite[7] + head) * scale) / 100);
                this.headOffY_ = (((sprite[7] + head) * scale) / 100) - ((int) this.z_);
            }
            else
            {
                // With no sequence (-1), frame 0 of the standing sequence provides the anchor.
                int standSeb = (this.dir_ == 1) ? 1 : 2;
                int[][] sprites = resource.seb[standSeb].GetSprites(0);
                int[] sprite = sprites[sprites.Length - 1];
                this.headCenterX_ = (info[5] - offsetX) + sprite[6];
                this.headTopY_ = (info[6] - offsetY) + (((sprite[7] + head) * scale) / 100);
                this.headOffY_ = (((sprite[7] + head) * scale) / 100) - ((int) this.z_);
            }
            this.paintNum_ = 1;
            // The pose is not recorded during state 7, so that state keeps replaying the last one.
            if (this.state_ != 7)
            {
                this._lastSeb = info[3];
                this._lastSebFrame = info[4];
                this._lastState = this.state_;
            }
        }

        public void DrawHumanScale(kairo.unity.ui.Graphics g, int x, int y, int seb, int frame, int scale)
        {
            // Shadow and overlays are on by default.
            this.DrawHumanScale(g, x, y, seb, frame, scale, true, true);
        }

        public void DrawHumanScale(kairo.unity.ui.Graphics g, int x, int y, int seb, int frame, int scale, bool shadow, bool draw_effect)
        {
            // shadowType ends as -1 with no body cloth or when shadow is false, 0 for a henshin
            // fighter with equipment, 2 or 1 by character type, and 1 whenever scale is under 100.
            data.Character character = this.GetCharacter();
            int height = character.height_;
            int shadowType = 1;
            if (this.human_.GetClothBody() == -1)
            {
                shadowType = -1;
            }
            if ((this.human_.equip_[0] != null) && this.IsHenshin())
            {
                shadowType = 0;
            }
            else if (character.type_ == 1)
            {
                shadowType = 2;
            }
            else if (character.type_ == 2)
            {
                shadowType = 1;
            }
            if (scale < 100)
            {
                shadowType = 1;
            }
            if (!shadow)
            {
                shadowType = -1;
            }
            int body = (this.human_.GetClothBody() != -1) ? apdat_.clothData_[this.human_.GetClothBody()].GetData(0) : -1;
            int bodySub = (this.human_.GetClothBody() != -1) ? apdat_.clothData_[this.human_.GetClothBody()].GetData(1) : -1;
            int hair = (this.human_.GetClothHair() != -1) ? apdat_.clothData_[this.human_.GetClothHair()].GetData(0) : -1;
            int foot = (this.human_.GetClothFoot() != -1) ? apdat_.clothData_[this.human_.GetClothFoot()].GetData(0) : -1;
            int accessory1 = (this.human_.GetClothAccessory1() != -1) ? apdat_.clothData_[this.human_.GetClothAccessory1()].GetData(0) : -1;
            int accessory2 = (this.human_.GetClothAccessory2() != -1) ? apdat_.clothData_[this.human_.GetClothAccessory2()].GetData(0) : -1;
            // State 7 draws with the previous state, so lying poses and escape fading continue
            // through it.
            int drawState = this.state_;
            if (this.state_ == 7)
            {
                drawState = this._lastState;
            }
            int alpha = 255;
            // An escaping fighter fades from 255 to 0 over 10 frames.
            if (drawState == 0x13)
            {
                alpha = Graph.Easing(255, 0, 10, this.frame_, 80);
            }
            if (alpha != 255)
            {
                g.SetRenderMode(1, alpha, 255 - alpha);
            }
            if (draw_effect && (this.GetHp() > 0))
            {
                // The aura shows while henshin with a full drawn MP bar or during state 15. Its
                // frame is element*3 plus a 3-step cycle that advances every 4 frameAura_ ticks
                // (element 2 at tick 13 gives 6), and it is shifted by how far sprite 3 moved
                // between frame 0 and the current frame so it follows the body.
                if ((this.IsHenshin() && (this.GetDrawMp() == this.GetMpMax())) || (drawState == 15))
                {
                    kairo.unity.ui.ResourceManager resource = apdat_.GetBodyResource(this.characterIndex_);
                    int[] sprite = resource.seb[seb].GetSprite(0, 3);
                    int baseX = sprite[6];
                    sprite = resource.seb[seb].GetSprite(frame, 3);
                    int frameX = sprite[6];
                    int auraFrame = (this.GetElement() * 3) + ((this.frameAura_ / 4) % 3);
                    int auraScale = scale;
                    if (this.GetScale() >= 2)
                    {
                        auraScale *= 2;
                    }
                    int auraX = x + (((frameX - baseX) * scale) / 100);
                    apdat_.DrawSebScale2(g, (float) auraX, (float) y, apdat_.resCom_.seb[12], auraFrame, auraScale, (Vector<kairo.unity.ui.Matrix>) null, (int[]) null);
                }
            }
            // Knocked-back, dying or piyopiyo fighters are drawn lying down: rotated 90 degrees
            // when facing left (dir 2) and 270 otherwise, offset by body size (6, 13 or 40 px
            // across), through a local matrix that the finally block always clears.
            if ((drawState == 4) || (drawState == 5) || this.IsPiyoPiyo())
            {
                try
                {
                    int size = this.GetSize();
                    int offX = 0;
                    int offY = 0;
                    int sign = 1;
                    if (this.dir_ == 2)
                    {
                        sign = -1;
                    }
                    if (size == 0)
                    {
                        offX = 6 * sign;
                        offY = -6;
                    }
                    else if (size >= 2)
                    {
                        offX = 40 * sign;
                        offY = -20;
                    }
                    else
                    {
                        offX = 13 * sign;
                        offY = -7;
                    }
                    Vector<kairo.unity.ui.Matrix> matrices = new Vector<kairo.unity.ui.Matrix>();
                    matrices.AddElement(kairo.unity.ui.Matrix.Translate((float) (x + offX), (float) (y + offY)));
                    matrices.AddElement(kairo.unity.ui.Matrix.Rotate((float) ((this.dir_ == 2) ? 90 : 270), 0f, 0f));
                    if (scale != 100)
                    {
                        matrices.AddElement(kairo.unity.ui.Matrix.Scale(scale / 100f, scale / 100f, 0f, 0f));
                    }
                    int fade = 255;
                    // During state 5 the body fades out over 10 frames from frame 30, unless it is
                    // about to turn kyodaika.
                    if ((drawState == 5) && (this.frame_ >= 30) && !BitUtil.Check(this.flag_, FLAG_KYODAIKA_PRE))
                    {
                        fade = Graph.Easing(255, 0, 10, this.frame_ - 30, 0);
                    }
                    if (fade != 255)
                    {
                        g.SetRenderMode(1, fade, 255 - fade);
                    }
                    if (!this.IsHenshin())
                    {
                        apdat_.DrawCharacter(g, this.characterIndex_, 0f, 0f, seb, frame, height, body, this.human_.head_, hair, foot, bodySub, accessory1, accessory2, this.human_.eye_, this.human_.mouth_, -1, 100, shadowType, matrices, (int[]) null);
                    }
                    else
                    {
                        EquipData bodyEquipData = this.human_.GetBodyEquipData();
                        apdat_.DrawBattleCharacter(g, 0, 0, seb, frame, 0, bodyEquipData.GetBattleBodyImgId(), 100, shadowType, matrices, null);
                    }
                    if (fade != 255)
                    {
                        g.SetRenderMode(0, 255, 0);
                    }
                }
                finally
                {
                    g.ClearLocalMatrix();
                }
                if (draw_effect && this.IsPiyoPiyo())
                {
                    apdat_.DrawSebScale2(g, (float) x, (float) (y + (this.headOffY_ / 2)), apdat_.resStageObj_.seb[130], this.frameAura_ % apdat_.resStageObj_.seb[130].GetMaxFrame(), scale, (Vector<kairo.unity.ui.Matrix>) null, (int[]) null);
                }
            }
            else
            {
                bool pinchMark = false;
                bool dangerMark = false;
                // Residents get a danger mark at or below 25 percent hp, and a pinch mark below 50
                // percent that is on for 10 frameAura_ ticks and off for 10.
                if (draw_effect && (this.type_ == 0))
                {
                    if (this.GetHp() <= ((this.GetHpMax() * 25) / 100))
                    {
                        dangerMark = true;
                    }
                    if (this.IsPinch())
                    {
                        pinchMark = ((this.frameAura_ / 10) % 2) == 0;
                    }
                }
                if (!this.IsHenshin())
                {
                    apdat_.DrawCharacter(g, this.characterIndex_, (float) x, (float) y, seb, frame, height, body, this.human_.head_, hair, foot, bodySub, accessory1, accessory2, this.human_.eye_, this.human_.mouth_, -1, scale, shadowType, (Vector<kairo.unity.ui.Matrix>) null, (int[]) null);
                }
                else
                {
                    EquipData bodyEquipData = this.human_.GetBodyEquipData();
                    apdat_.DrawBattleCharacter(g, x, y, seb, frame, 0, bodyEquipData.GetBattleBodyImgId(), scale, shadowType, null, null);
                    // In state 7 a second pass with render mode 1 flashes the henshin body: 4 of
                    // every 8 frames from frame 40, then 2 of every 4 from frame 64.
                    if (this.state_ == 7)
                    {
                        if (this.frame_ >= 64)
                        {
                            int flash = this.frame_ % 4;
                            if ((flash >= 0) && (flash < 2))
                            {
                                g.SetRenderMode(1, 255, 255);
                                apdat_.DrawBattleCharacter(g, x, y, seb, frame, 0, bodyEquipData.GetBattleBodyImgId(), scale, shadowType, null, null);
                            }
                        }
                        else if (this.frame_ >= 40)
                        {
                            int flash = this.frame_ % 8;
                            if ((flash >= 0) && (flash < 4))
                            {
                                g.SetRenderMode(1, 255, 255);
                                apdat_.DrawBattleCharacter(g, x, y, seb, frame, 0, bodyEquipData.GetBattleBodyImgId(), scale, shadowType, null, null);
                            }
                        }
                    }
                }
                if (pinchMark)
                {
                    apdat_.DrawSebScale2(g, (float) x, (float) ((y + this.headOffY_) + 10), apdat_.resCom_.seb[230], this.dir_, scale, (Vector<kairo.unity.ui.Matrix>) null, (int[]) null);
                }
                if (dangerMark)
                {
                    int size = this.GetSize();
                    int offX = 0;
                    int offY = 0;
                    int sign = 1;
                    if (this.dir_ == 2)
                    {
                        sign = -1;
                    }
                    if (size == 0)
                    {
                        offX = 6 * sign;
                        offY = -6;
                    }
                    else if (size >= 2)
                    {
                        offX = 40 * sign;
                        offY = -20;
                    }
                    else
                    {
                        offX = 13 * sign;
                        offY = -7;
                    }
                    int maxFrame = apdat_.resCom_.seb[231].GetMaxFrame();
                    apdat_.DrawSebScale2(g, (float) (x + offX), (float) (((y + this.headOffY_) + offY) + 10), apdat_.resCom_.seb[231], this.frame_ % maxFrame, scale, (Vector<kairo.unity.ui.Matrix>) null, (int[]) null);
                }
                if (draw_effect)
                {
                    // A resident with a full henshin gauge that is not yet henshin shows an
                    // overlay from sequence 111 plus size/2.
                    if ((this.type_ == 0) && (this.GetHp() > 0) && (this.GetHenshinPoint() == this.GetHenshinPointMax()) && !this.IsHenshin())
                    {
                        int maxFrame = apdat_.resStageObj_.seb[111 + (this.GetSize() / 2)].GetMaxFrame();
                        apdat_.DrawSebScale2(g, (float) x, (float) y, apdat_.resStageObj_.seb[111 + (this.GetSize() / 2)], this.frameAura_ % maxFrame, scale, (Vector<kairo.unity.ui.Matrix>) null, (int[]) null);
                    }
                    if (this.IsPiyoPiyo())
                    {
                        apdat_.DrawSebScale2(g, (float) x, (float) (y + this.headOffY_), apdat_.resStageObj_.seb[130], this.frameAura_ % apdat_.resStageObj_.seb[130].GetMaxFrame(), scale, (Vector<kairo.unity.ui.Matrix>) null, (int[]) null);
                    }
                }
            }
            // While the attack button is held, every living resident shows the button animation,
            // timed by the global draw counter so all of them stay in step.
            if ((this.type_ == 0) && !this.IsDeath() && apdat_.stageMap_.pressKougekiButton_)
            {
                int buttonFrame = apdat_.drawCounter_ % apdat_.resStageObj_.seb[164].GetMaxFrame();
                apdat_.resStageObj_.seb[164].DrawFrame(g, (float) x, (float) y, apdat_.resStageObj_.img, buttonFrame, -1);
            }
            if (draw_effect && (this.effects_ != null))
            {
                apdat_.DrawEffect(g, x, y, (Vector) this.effects_);
            }
            // Fades and the state 7 flash leave the render mode changed, so it is reset before
            // returning.
            if (alpha != 255)
            {
                g.SetRenderMode(0, 255, 0);
            }
            if (this.state_ == 7)
            {
                g.SetRenderMode(0, 255, 0);
            }
        }

        public void Draw(kairo.unity.ui.Graphics g, int x, int y, int seb)
        {
            this.Draw(g, x, y, seb, 0);
        }

        /// <summary>
        /// Plain draw at scale 100 without aura, overlays or effects; clip_area is passed through
        /// to the renderer.
        /// </summary>
        public void Draw(kairo.unity.ui.Graphics g, int x, int y, int seb, int frame, int[] clip_area = null)
        {
            data.Character character = this.GetCharacter();
            int height = character.height_;
            int shadowType = 1;
            if (this.human_.GetClothBody() == -1)
            {
                shadowType = -1;
            }
            if ((this.human_.equip_[0] != null) && this.IsHenshin())
            {
                shadowType = 0;
            }
            else if (character.type_ == 1)
            {
                shadowType = 2;
            }
            else if (character.type_ == 2)
            {
                shadowType = 1;
            }
            int body = (this.human_.GetClothBody() != -1) ? apdat_.clothData_[this.human_.GetClothBody()].GetData(0) : -1;
            int bodySub = (this.human_.GetClothBody() != -1) ? apdat_.clothData_[this.human_.GetClothBody()].GetData(1) : -1;
            int hair = (this.human_.GetClothHair() != -1) ? apdat_.clothData_[this.human_.GetClothHair()].GetData(0) : -1;
            int foot = (this.human_.GetClothFoot() != -1) ? apdat_.clothData_[this.human_.GetClothFoot()].GetData(0) : -1;
            int accessory1 = (this.human_.GetClothAccessory1() != -1) ? apdat_.clothData_[this.human_.GetClothAccessory1()].GetData(0) : -1;
            int accessory2 = (this.human_.GetClothAccessory2() != -1) ? apdat_.clothData_[this.human_.GetClothAccessory2()].GetData(0) : -1;
            if (!this.IsHenshin())
            {
                apdat_.DrawCharacter(g, this.characterIndex_, (float) x, (float) y, seb, frame, height, body, this.human_.head_, hair, foot, bodySub, accessory1, accessory2, this.human_.eye_, this.human_.mouth_, -1, 100, shadowType, (Vector<kairo.unity.ui.Matrix>) null, clip_area);
            }
            else
            {
                EquipData bodyEquipData = this.human_.GetBodyEquipData();
                apdat_.DrawBattleCharacter(g, x, y, seb, frame, 0, bodyEquipData.GetBattleBodyImgId(), 100, shadowType, null, clip_area);
            }
        }

        /// <summary>
        /// Same as Draw but with a scale percent and no clip area.
        /// </summary>
        public void DrawScale(kairo.unity.ui.Graphics g, int x, int y, int seb, int frame, int scale)
        {
            data.Character character = this.GetCharacter();
            int height = character.height_;
            int shadowType = 1;
            if (this.human_.GetClothBody() == -1)
            {
                shadowType = -1;
            }
            if ((this.human_.equip_[0] != null) && this.IsHenshin())
            {
                shadowType = 0;
            }
            else if (character.type_ == 1)
            {
                shadowType = 2;
            }
            else if (character.type_ == 2)
            {
                shadowType = 1;
            }
            int body = (this.human_.GetClothBody() != -1) ? apdat_.clothData_[this.human_.GetClothBody()].GetData(0) : -1;
            int bodySub = (this.human_.GetClothBody() != -1) ? apdat_.clothData_[this.human_.GetClothBody()].GetData(1) : -1;
            int hair = (this.human_.GetClothHair() != -1) ? apdat_.clothData_[this.human_.GetClothHair()].GetData(0) : -1;
            int foot = (this.human_.GetClothFoot() != -1) ? apdat_.clothData_[this.human_.GetClothFoot()].GetData(0) : -1;
            int accessory1 = (this.human_.GetClothAccessory1() != -1) ? apdat_.clothData_[this.human_.GetClothAccessory1()].GetData(0) : -1;
            int accessory2 = (this.human_.GetClothAccessory2() != -1) ? apdat_.clothData_[this.human_.GetClothAccessory2()].GetData(0) : -1;
            if (!this.IsHenshin())
            {
                apdat_.DrawCharacter(g, this.characterIndex_, (float) x, (float) y, seb, frame, height, body, this.human_.head_, hair, foot, bodySub, accessory1, accessory2, this.human_.eye_, this.human_.mouth_, -1, scale, shadowType, (Vector<kairo.unity.ui.Matrix>) null, (int[]) null);
            }
            else
            {
                EquipData bodyEquipData = this.human_.GetBodyEquipData();
                apdat_.DrawBattleCharacter(g, x, y, seb, frame, 0, bodyEquipData.GetBattleBodyImgId(), scale, shadowType, null, null);
            }
        }

        public string GetName()
        {
            // Enemies are named by their body equipment, falling back to the character name
            // without one; residents use the Human's name.
            if (this.type_ == 1)
            {
                if (this.human_.GetBodyEquipData() == null)
                {
                    return apdat_.characters_[this.characterIndex_].GetName();
                }
                return this.human_.GetBodyEquipData().name_;
            }
            return this.human_.GetName();
        }

        public int GetCritical()
        {
            return this.GetCritical(this.IsHenshin());
        }

        public int GetCritical(bool henshin)
        {
            // Without body equipment the chance is a flat 3. Otherwise the equipment's critical_
            // is halved outside henshin and 0x1000000000 effects are added, so 20 becomes 10 plus
            // bonuses.
            EquipData bodyEquipData = this.human_.GetBodyEquipData();
            if (bodyEquipData == null)
            {
                return 3;
            }
            int critical = bodyEquipData.critical_;
            if (!henshin)
            {
                critical /= 2;
            }
            return (critical + this.GetSkillKoukaValue(0x1000000000L));
        }

        public data.Character GetCharacter()
        {
            if (this.characterIndex_ == -1)
            {
                return null;
            }
            return apdat_.characters_[this.characterIndex_];
        }

        public int GetDefence()
        {
            return this.GetDefence(this.IsHenshin());
        }

        public int GetDefence(bool henshin)
        {
            // Equipment defence plus flat 0x10000000 bonuses, then scaled by a percent that 0x10
            // effects lower and, in a pinch, 0x80000000 effects raise, never below 50. Defence 80
            // with a 30 reduction gives 56; a 70 reduction is held at 50 percent, giving 40.
            int defence = this.human_.GetBattleDefence(true, henshin);
            defence += this.GetSkillKoukaValue(0x10000000L);
            int result = defence;
            int ratio = 100;
            ratio -= this.GetSkillKoukaValue(0x10L);
            if (this.IsPinch())
            {
                ratio += this.GetSkillKoukaValue(0x80000000L);
            }
            if (ratio < 50)
            {
                ratio = 50;
            }
            result = (defence * ratio) / 100;
            return result;
        }

        public int GetDrawHenshinPoint()
        {
            // Animated bar value: with 16 frames left it returns the old value, and once the timer
            // reaches 0 the real one.
            if (this.henshinEffFrame_ <= 0)
            {
                return this.GetHenshinPoint();
            }
            return Graph.Easing(this.oldHenshin_, this.GetHenshinPoint(), 0x10, 0x10 - this.henshinEffFrame_, 0);
        }

        public int GetDrawHp()
        {
            if (this.hpEffFrame_ <= 0)
            {
                return this.GetHp();
            }
            return Graph.Easing(this.oldHp_, this.GetHp(), 0x10, 0x10 - this.hpEffFrame_, 0);
        }

        public int GetDrawMp()
        {
            if (this.mpEffFrame_ <= 0)
            {
                return this.GetMp();
            }
            return Graph.Easing(this.oldMp_, this.GetMp(), 0x10, 0x10 - this.mpEffFrame_, 0);
        }

        public int GetDrawX()
        {
            // Averages the recorded x samples and falls back to x_ when the average is more than 5
            // px away, so jumps are not smeared. Rounds to nearest with halves away from zero:
            // 12.6 gives 13, −3.6 gives −4, 12.4 gives 12.
            float average = 0f;
            for (int i = 0; i < this.positionListNum_; i++)
            {
                int index = ((this.positionIndex_ + this.positionList_.Length) - i) - 1;
                index %= this.positionList_.Length;
                average += this.positionList_[index][0];
            }
            if (this.positionListNum_ > 0)
            {
                average /= this.positionListNum_;
            }
            float diff = average - this.x_;
            if ((diff < -5f) || (5f < diff))
            {
                average = this.x_;
            }
            diff = average - ((int) average);
            if (0.5f <= diff)
            {
                average += 1f;
            }
            if (diff <= -0.5f)
            {
                average -= 1f;
            }
            return (int) average;
        }

        public int GetDrawY()
        {
            // Same smoothing and rounding as GetDrawX, applied to y.
            float average = 0f;
            for (int i = 0; i < this.positionListNum_; i++)
            {
                int index = ((this.positionIndex_ + this.positionList_.Length) - i) - 1;
                index %= this.positionList_.Length;
                average += this.positionList_[index][1];
            }
            if (this.positionListNum_ > 0)
            {
                average /= this.positionListNum_;
            }
            float diff = average - this.y_;
            if ((diff < -5f) || (5f < diff))
            {
                average = this.y_;
            }
            diff = average - ((int) average);
            if (0.5f <= diff)
            {
                average += 1f;
            }
            if (diff <= -0.5f)
            {
                average -= 1f;
            }
            return (int) average;
        }

        public int GetEnemyAttackCount()
        {
            // Enemies report 60 plus 10 per living enemy (3 alive gives 90), or 100 while
            // kyodaika; others report the body equipment's speed-power frame, or 20 without
            // equipment.
            int speedPowerFrame = 20;
            EquipData bodyEquipData = this.human_.GetBodyEquipData();
            if (bodyEquipData != null)
            {
                speedPowerFrame = bodyEquipData.GetSpeedPowerFrame();
            }
            if ((this.type_ == 1) && (apdat_.stageMap_ != null))
            {
                int aliveEnemies = apdat_.stageMap_.GetAliveEnemyList().Size();
                if (BitUtil.Check(this.flag_, FLAG_KYODAIKA))
                {
                    return 100;
                }
                return (60 + (aliveEnemies * 10));
            }
            return speedPowerFrame;
        }

        public int GetEnemyPoint()
        {
            EquipData bodyEquipData = this.human_.GetBodyEquipData();
            if (bodyEquipData != null)
            {
                return bodyEquipData.enemyPoint_;
            }
            return 0;
        }

        public int GetEnemySkillCount()
        {
            int speedSkillFrame = 20;
            EquipData bodyEquipData = this.human_.GetBodyEquipData();
            if (bodyEquipData != null)
            {
                speedSkillFrame = bodyEquipData.GetSpeedSkillFrame();
            }
            return speedSkillFrame;
        }

        public int GetEquipAffinity(StageHuman src, StageHuman target)
        {
            // Cyclic advantage between attack styles: kuutyuu beats tyokusetsu, tobidougu beats
            // kuutyuu, tyokusetsu beats tobidougu; 0 means src has the edge, 1 the target, 2
            // neither. A non-henshin fighter counts only as tyokusetsu, so two of them give 2.
            if (src.IsAttackKuutyuu() && target.IsAttackTyokusetsu())
            {
                return 0;
            }
            if (src.IsAttackKuutyuu() && target.IsAttackTobidougu())
            {
                return 1;
            }
            if (src.IsAttackTobidougu() && target.IsAttackKuutyuu())
            {
                return 0;
            }
            if (src.IsAttackTobidougu() && target.IsAttackTyokusetsu())
            {
                return 1;
            }
            if (src.IsAttackTyokusetsu() && target.IsAttackTobidougu())
            {
                return 0;
            }
            if (src.IsAttackTyokusetsu() && target.IsAttackKuutyuu())
            {
                return 1;
            }
            return 2;
        }

        public int GetElement()
        {
            // Only henshin fighters with body equipment have an element; everyone else is element
            // 0, which GetElementAffinity treats as neutral.
            if (this.IsHenshin())
            {
                EquipData bodyEquipData = this.human_.GetBodyEquipData();
                if (bodyEquipData == null)
                {
                    return 0;
                }
                return bodyEquipData.GetElement();
            }
            return 0;
        }

        public int GetElementAffinity(int e0, int e1)
        {
            // -1 or 0 on either side is neutral. Element 5 against any other element, in either
            // direction, is GOOD; otherwise 3 beats 4, 4 beats 1, 1 beats 2 and 2 beats 3; equal
            // elements are BAD; the rest are neutral. So 1 against 2 is GOOD, 2 against 1 is
            // neutral, and 5 against 5 is BAD.
            int affinity = 2;
            if ((e0 == -1) || (e1 == -1))
            {
                return affinity;
            }
            if ((e0 == 0) || (e1 == 0))
            {
                return 2;
            }
            if ((e0 == 5) && (e1 != 5))
            {
                affinity = 0;
            }
            else if ((e0 != 5) && (e1 == 5))
            {
                affinity = 0;
            }
            else if ((e0 == 3) && (e1 == 4))
            {
                affinity = 0;
            }
            else if ((e0 == 4) && (e1 == 1))
            {
                affinity = 0;
            }
            else if ((e0 == 1) && (e1 == 2))
            {
                affinity = 0;
            }
            else if ((e0 == 2) && (e1 == 3))
            {
                affinity = 0;
            }
            else if (e0 == e1)
            {
                affinity = 1;
            }
            return affinity;
        }

        public int GetFirstScriptId(Vector<int[]> scripts)
        {
            // An empty queue reports 1.
            if (scripts.Size() == 0)
            {
                return 1;
            }
            int[] script = this.GetFirstScript(scripts);
            return script[0];
        }

        public int GetFrame()
        {
            int frame = this.frame_;
            if (this.state_ == 0)
            {
                return frame;
            }
            if (this.state_ == 1)
            {
                return this.frame_;
            }
            if (this.state_ == 5)
            {
                return this.frame_;
            }
            if (this.state_ == 6)
            {
                return this.frame_;
            }
            if (this.state_ == 3)
            {
                return this.frame_;
            }
            if (this.state_ == 4)
            {
                return this.frame_;
            }
            if (this.state_ == 2)
            {
                return frame;
            }
            return this.frame_;
        }

        public int GetHead()
        {
            // Extra head height of the battle body, added to the sprite head offset in
            // UpdatePaintInfo; 0 outside henshin.
            if (this.IsHenshin())
            {
                EquipData bodyEquipData = this.human_.GetBodyEquipData();
                return bodyEquipData.GetBattleBodyHead();
            }
            return 0;
        }

        public int GetHp()
        {
            return this.human_.hp_;
        }

        public int GetHpMax()
        {
            return this.GetHpMax(true);
        }

        public int GetHpMax(bool bonus)
        {
            // Enemies scale the Human's battle hp by a stage percent picked in order: the kyodaika
            // bonus, the boss bonus when the Human carries FLAG_HENSHIN, otherwise the zako bonus.
            // Base 500 with a bonus of 150 gives 750. Residents get the unscaled value.
            int battleHp = this.human_.GetBattleHp(true);
            if (((this.type_ == 1) && (apdat_.currentStage_ != null)) && BitUtil.Check(this.flag_, FLAG_KYODAIKA))
            {
                battleHp = (battleHp * apdat_.currentStage_.kyodaikaHPBonus_) / 100;
            }
            else if (((this.type_ == 1) && (apdat_.currentStage_ != null)) && BitUtil.Check(this.human_.flag_, FLAG_HENSHIN))
            {
                battleHp = (battleHp * apdat_.currentStage_.bossHPBonus_) / 100;
            }
            else if (((this.type_ == 1) && (apdat_.currentStage_ != null)) && !BitUtil.Check(this.human_.flag_, FLAG_HENSHIN))
            {
                battleHp = (battleHp * apdat_.currentStage_.zakoHPBonus_) / 100;
            }
            return battleHp;
        }

        public int GetKaihi()
        {
            // The evasion chance comes only from 0x100000 effects.
            return this.GetSkillKoukaValue(0x100000L);
        }

        public int GetMp()
        {
            return this.human_.mp_;
        }

        public int GetMpMax()
        {
            // MP capacity is the skill speed frame count from GetSpeedSkillCount, so SubSecond and
            // Update fill it one point per call.
            return this.GetSpeedSkillCount();
        }

        public int GetNinki()
        {
            return this.GetNinki(this.IsHenshin());
        }

        public int GetNinki(bool henshin)
        {
            int ninki = this.human_.GetBattleNinki(true, henshin);
            return ninki;
        }

        public int GetPower()
        {
            return this.GetPower(this.IsHenshin());
        }

        public int GetPower(bool henshin)
        {
            // Same pattern as GetDefence: flat 0x8000000 bonuses, a percent lowered by 0x8 effects
            // and raised in a pinch by 0x40000000 effects, never below 50 percent.
            int battlePower = this.human_.GetBattlePower(true, henshin);
            battlePower += this.GetSkillKoukaValue(0x8000000L);
            int result = battlePower;
            int ratio = 100;
            ratio -= this.GetSkillKoukaValue(8L);
            if (this.IsPinch())
            {
                ratio += this.GetSkillKoukaValue(0x40000000L);
            }
            if (ratio < 50)
            {
                ratio = 50;
            }
            result = (battlePower * ratio) / 100;
            return result;
        }

        public int GetPowerGaugeRatio()
        {
            // Enemies and robots always count as fully charged, as does a zero frame limit;
            // otherwise the gauge is a percent of the limit, so 45 of 60 gives 75, just enough for
            // Attack's critical roll.
            if (this.type_ == 1)
            {
                return 100;
            }
            if (BitUtil.Check(this.flag_, FLAG_ROBOT))
            {
                return 100;
            }
            int frameLimit = this.GetSpeedPowerFrameLimit();
            if (frameLimit == 0)
            {
                return 100;
            }
            return (this.powerGauge_ * 100) / this.GetSpeedPowerFrameLimit();
        }

        public int GetSize()
        {
            // Size defaults to 1 without body equipment, and for residents outside henshin.
            if (this.type_ == 1)
            {
                EquipData enemyEquipData = this.human_.GetBodyEquipData();
                if (enemyEquipData == null)
                {
                    return 1;
                }
                return enemyEquipData.GetBattleBodySize();
            }
            EquipData bodyEquipData = this.human_.GetBodyEquipData();
            if (!this.IsHenshin() || (bodyEquipData == null))
            {
                return 1;
            }
            return bodyEquipData.GetBattleBodySize();
        }

        public int GetEyeX()
        {
            // Defaults to 0 without a battle body.
            if (this.type_ == 1)
            {
                EquipData enemyEquipData = this.human_.GetBodyEquipData();
                if (enemyEquipData == null)
                {
                    return 0;
                }
                return enemyEquipData.GetBattleBodyEyeX();
            }
            EquipData bodyEquipData = this.human_.GetBodyEquipData();
            if (!this.IsHenshin() || (bodyEquipData == null))
            {
                return 0;
            }
            return bodyEquipData.GetBattleBodyEyeX();
        }

        public int GetEyeY()
        {
            // Defaults to 12 without a battle body.
            if (this.type_ == 1)
            {
                EquipData enemyEquipData = this.human_.GetBodyEquipData();
                if (enemyEquipData == null)
                {
                    return 12;
                }
                return enemyEquipData.GetBattleBodyEyeY();
            }
            EquipData bodyEquipData = this.human_.GetBodyEquipData();
            if (!this.IsHenshin() || (bodyEquipData == null))
            {
                return 12;
            }
            return bodyEquipData.GetBattleBodyEyeY();
        }

        public float GetMoveSpeed()
        {
            // While FLAG_APPEAR_STAGE is set the speed is floored at 1.
            float speed = this.GetSpeed();
            if (BitUtil.Check(this.flag_, FLAG_APPEAR_STAGE))
            {
                if (speed < 1f)
                {
                    return 1f;
                }
                return speed;
            }
            return speed;
        }

        public int GetScale()
        {
            // Outside henshin this needs a valid characterIndex_, since GetCharacter returns null
            // for -1.
            if (this.IsHenshin())
            {
                EquipData bodyEquipData = this.human_.GetBodyEquipData();
                return bodyEquipData.GetBattleBodyScale();
            }
            return this.GetCharacter().GetScale();
        }

        public int GetScale(bool overwrite_scale)
        {
            if (overwrite_scale && (this.overwriteScale_ > 0))
            {
                return this.overwriteScale_;
            }
            return this.GetScale();
        }

        public int GetSkillKoukaValue(long flag)
        {
            // Sums the value of every active effect whose skill matches flag; effects of 20 and 15
            // give 35, and no match gives 0.
            int total = 0;
            for (int i = this.skillKouka_.Size() - 1; i >= 0; i--)
            {
                int[] kouka = this.skillKouka_.ElementAt(i);
                SkillData skillData = apdat_.skillData_[kouka[3]];
                if (skillData.CheckTypeFlag(flag))
                {
                    total += kouka[1];
                }
            }
            return total;
        }

        public Vector<int[]> GetSkillKouka(long flag)
        {
            // New vector, newest first, holding the same arrays, so editing an entry changes the
            // live effect.
            Vector<int[]> vector = new Vector<int[]>();
            for (int i = this.skillKouka_.Size() - 1; i >= 0; i--)
            {
                int[] kouka = this.skillKouka_.ElementAt(i);
                SkillData skillData = apdat_.skillData_[kouka[3]];
                if (skillData.CheckTypeFlag(flag))
                {
                    vector.AddElement(kouka);
                }
            }
            return vector;
        }

        public float GetSpeed()
        {
            return this.GetSpeed(true);
        }

        public float GetSpeed(bool henshin)
        {
            return 2.23f;
        }

        public int GetSpeedHenshinCount()
        {
            // Level from the Human plus 0x1000 effects, capped at 5, converted to a frame count.
            int speedHenshin = this.human_.GetSpeedHenshin(true);
            int bonus = this.GetSkillKoukaValue(0x1000L);
            speedHenshin = AppData.ClampMax(speedHenshin + bonus, 5);
            return EquipData.GetSpeedHenshinFrame(speedHenshin);
        }

        public int GetSpeedPowerFrameLimit()
        {
            return EquipData.GetSpeedPowerFrame(this.GetSpeedPowerLevel());
        }

        public int GetSpeedPowerLevel()
        {
            // The 0x80 penalty is applied first and floored at 1, then 0x800 bonuses, capped at 5:
            // level 3 with penalty 4 drops to 1, and a bonus of 2 then gives 3.
            int speedPower = this.human_.GetSpeedPower(this.IsHenshin());
            int penalty = this.GetSkillKoukaValue(0x80L);
            speedPower = AppData.ClampMin(speedPower - penalty, 1);
            int bonus = this.GetSkillKoukaValue(0x800L);
            return AppData.ClampMax(speedPower + bonus, 5);
        }

        public int GetSpeedSkillCount()
        {
            // Level from the Human plus 0x2000 effects, capped at 5, converted to a frame count.
            int speedSkill = this.human_.GetSpeedSkill(true);
            int bonus = this.GetSkillKoukaValue(0x2000L);
            speedSkill = AppData.ClampMax(speedSkill + bonus, 5);
            return EquipData.GetSpeedSkillFrame(speedSkill);
        }

        public SkillData GetSkill()
        {
            // Residents use equipment slot 0's skill, or the friend's chosen skill id. Enemies
            // without body equipment use skill 1; with it, stage flag 4 always takes the first
            // attack skill, otherwise the list is scanned from a random start, skipping skills
            // with flag 0x10 and the last enemySkill_, and null is returned when none qualifies.
            EquipData bodyEquipData = this.human_.GetBodyEquipData();
            if (bodyEquipData == null)
            {
                if (this.type_ == 1)
                {
                    return apdat_.skillData_[1];
                }
                return null;
            }
            if (this.type_ == 0)
            {
                if (this.human_.friend_ == null)
                {
                    return this.human_.equip_[0].GetSkill();
                }
                return apdat_.skillData_[this.human_.friend_.equip0_skill_.Get()];
            }
            Vector<SkillData> skills = bodyEquipData.GetAttackSkillList();
            if (apdat_.currentStage_.Check(4))
            {
                return skills.FirstElement();
            }
            int start = AppData.Random(skills.Size());
            for (int i = 0; i < skills.Size(); i++)
            {
                int index = (start + i) % skills.Size();
                SkillData skill = skills.ElementAt(index);
                if (!skill.Check(0x10) && (this.enemySkill_ != skill))
                {
                    return skill;
                }
            }
            return null;
        }

        public void Henshin()
        {
            this.Henshin(false);
        }

        public void Henshin(bool effect)
        {
            // Marks this fighter henshin and sets FLAG_ROBOT on the Human, which InitBattle reads
            // to restore henshin in later battles. The power gauge is filled, and battle bonuses
            // are awarded for a pinch, for set pairings of element with the Human's kosei_, and
            // for one gender_/kosei_ pairing.
            this.flag_ = BitUtil.On(this.flag_, FLAG_HENSHIN);
            this.human_.flag_ = BitUtil.On(this.human_.flag_, FLAG_ROBOT);
            if (effect)
            {
                apdat_.AddEffectHenshin((Vector) this.effects_, (int) this.x_, (int) this.y_, 100, 0);
                apdat_.PlaySe(40);
            }
            string str = Language.LT("変身でパワーアップ!!!", string.Empty);
            apdat_.stageMap_.AddStageHistory(str, this, null, 6, -1);
            this.powerGauge_ = this.GetSpeedPowerFrameLimit();
            if (this.IsPinch())
            {
                apdat_.stageMap_.AddBattleBonus(apdat_.battleBonusData_[3], this, 0);
            }
            if ((this.GetElement() == 3) && (this.human_.kosei_ == 0))
            {
                apdat_.stageMap_.AddBattleBonus(apdat_.battleBonusData_[6], this, 0);
            }
            if ((this.GetElement() == 2) && (this.human_.kosei_ == 3))
            {
                apdat_.stageMap_.AddBattleBonus(apdat_.battleBonusData_[7], this, 0);
            }
            if ((this.GetElement() == 1) && (this.human_.kosei_ == 2))
            {
                apdat_.stageMap_.AddBattleBonus(apdat_.battleBonusData_[8], this, 0);
            }
            if ((this.GetElement() == 4) && (this.human_.kosei_ == 4))
            {
                apdat_.stageMap_.AddBattleBonus(apdat_.battleBonusData_[9], this, 0);
            }
            if ((this.GetElement() == 5) && (this.human_.kosei_ == 5))
            {
                apdat_.stageMap_.AddBattleBonus(apdat_.battleBonusData_[10], this, 0);
            }
            if ((this.human_.gender_ == 1) && (this.human_.kosei_ == 1))
            {
                apdat_.stageMap_.AddBattleBonus(apdat_.battleBonusData_[0xb], this, 0);
            }
        }

        internal void Init(int type, int charaIndex)
        {
            // Takes the save counter as id_, then advances the counter, wrapping below
            // int.MaxValue, until it matches no Human id. With the counter at 5 and a Human
            // holding 6, id_ becomes 5 and the counter 7. Without a save, id_ is left unchanged.
            if (apdat_.save_ != null)
            {
                this.id_ = apdat_.save_.ints[14];
                while (true)
                {
                    apdat_.save_.ints[14] = (apdat_.save_.ints[14] + 1) % 0x7fffffff;
                    bool unique = true;
                    for (int index = 0; (index < apdat_.humans_.Size()) && unique; index++)
                    {
                        Human human = apdat_.humans_.ElementAt(index);
                        if (human.id_ == apdat_.save_.ints[14])
                        {
                            unique = false;
                            break;
                        }
                    }
                    if (unique)
                    {
                        break;
                    }
                }
            }
            this.characterIndex_ = charaIndex;
            this.type_ = type;
            this.InitializeValue();
        }

        public void InitializeValue()
        {
            // Starts hidden in state 1 facing 2, with fresh empty queues, effects, params and
            // skill effects.
            this.fukidashiNo_ = -1;
            this.overwriteSeb_ = -1;
            this.dir_ = 2;
            this.insertScriptIndex_ = -1;
            this.insertDelayScriptIndex_ = -1;
            this.ChangeState(1, 0, false);
            this.script_ = new Vector<int[]>();
            this.delayScript_ = new Vector<int[]>();
            this.effects_ = new Vector<int[]>();
            this.params_ = new Vector<int[]>();
            this.skillKouka_ = new Vector<int[]>();
            this.enemyIndex_ = -1;
            this.bossIndex_ = -1;
        }

        public void InitBattle()
        {
            // Prepares a new battle: state 0, grounded, enemies at full hp, gauge full, bar
            // animations cleared, new queues and effects. Skill effects and params are kept.
            this.fukidashiNo_ = -1;
            this.overwriteSeb_ = -1;
            this.insertScriptIndex_ = -1;
            this.ChangeState(0, 0, false);
            this.ClearScript();
            this.z_ = 0f;
            if (this.type_ == 1)
            {
                this.SetHp(this.GetHpMax());
            }
            this.oldHp_ = 0;
            this.hpEffFrame_ = 0;
            this.oldMp_ = 0;
            this.mpEffFrame_ = 0;
            this.powerGauge_ = this.GetSpeedPowerFrameLimit();
            this.script_ = new Vector<int[]>();
            this.delayScript_ = new Vector<int[]>();
            this.effects_ = new Vector<int[]>();
            // Clears every flag bit except FLAG_ROBOT and FLAG_FRIEND, then restores henshin when
            // the Human carries the bit set by Henshin.
            this.flag_ = BitUtil.Off(this.flag_, ~(FLAG_ROBOT | FLAG_FRIEND));
            if (BitUtil.Check(this.human_.flag_, FLAG_ROBOT))
            {
                this.flag_ = BitUtil.On(this.flag_, FLAG_HENSHIN);
            }
        }

        public void InitRobot()
        {
            // Places the fighter at resident slot 3 of 5 at the floor y, then sets 0xb000 and
            // state 2, or state 6 when hp is already gone. InitSkill runs before the kyodaika bit
            // is set, so its extra 0x40 skill is not added.
            float[] residentPos = StageMap.GetResidentPos(3, 5);
            float posX = residentPos[0];
            float posY = 180 + (StageForm.VIEW_H - 0xda);
            this.x_ = posX;
            this.y_ = posY;
            this.InitBattle();
            this.InitSkill();
            this.dir_ = 2;
            this.flag_ = BitUtil.On(this.flag_, 0xb000);
            this.ChangeState(2, 0, false);
            if (this.GetHp() <= 0)
            {
                this.ChangeState(6, 0, false);
            }
            int size = this.GetSize();
            int scaleRate = 5;
            if (size >= 2)
            {
                scaleRate = 3;
            }
            if (size >= 2)
            {
                this.x_ -= 35f;
                this.y_ += 45f;
            }
            this.x_ += this.human_.equip_[0].equipData_.kyodaikaOffX_;
            this.y_ += this.human_.equip_[0].equipData_.kyodaikaOffY_;
            // The scale is set directly to 5 times (3 times for size 2 or more), with no easing as
            // in the kyodaika state.
            this.overwriteScale_ = this.GetScale() * scaleRate;
        }

        public void InitSkill()
        {
            // Rebuilds skill effects from scratch, each lasting 0x7fffffff frames: enabled kaizou
            // skills of slot 0 that pass Check(0x20), the skill of every other equipment slot,
            // enabled stage shop skills, and items with a skill and enableNum_ above 0.
            this.skillKouka_.RemoveAllElements();
            if (this.human_.friend_ == null)
            {
                for (int i = 0; i < this.human_.equip_.Length; i++)
                {
                    if (this.human_.equip_[i] == null)
                    {
                        continue;
                    }
                    if (i == 0)
                    {
                        // Without a friend, slot-0 kaizou skills are read only for residents, and
                        // enabled means kaizou[3] == 1.
                        if (this.type_ == 0)
                        {
                            for (int k = 0; k < this.human_.equip_[i].equipData_.kaizouSkill_.Length; k++)
                            {
                                int[] kaizou = this.human_.equip_[i].equipData_.kaizouSkill_[k];
                                if (kaizou[3] != 1)
                                {
                                    continue;
                                }
                                SkillData kaizouSkill = apdat_.skillData_[kaizou[0]];
                                if (!kaizouSkill.Check(0x20))
                                {
                                    continue;
                                }
                                this.AddSkillKouka(-1, kaizouSkill.value_, 0x7fffffff, kaizouSkill.id_);
                            }
                        }
                    }
                    else
                    {
                        SkillData equipSkill = this.human_.equip_[i].GetSkill();
                        if (equipSkill != null)
                        {
                            this.AddSkillKouka(-1, equipSkill.value_, 0x7fffffff, equipSkill.id_);
                        }
                    }
                }
            }
            else
            {
                for (int j = 0; j < this.human_.equip_.Length; j++)
                {
                    if (this.human_.equip_[j] == null)
                    {
                        continue;
                    }
                    if (j == 0)
                    {
                        Friend friend = this.human_.friend_;
                        // With a friend, enabling comes from the friend's '&'-separated flags,
                        // matched by position to kaizouSkill_ and read only as far as both lists
                        // reach.
                        string[] kaizouFlags = StringUtil.Split(friend.equip0_kaizou_.Get(), "&");
                        for (int m = 0; (m < kaizouFlags.Length) && (m < this.human_.equip_[j].equipData_.kaizouSkill_.Length); m++)
                        {
                            int enabled = JInteger.ParseInt(kaizouFlags[m]);
                            if (enabled == 1)
                            {
                                int[] kaizou = this.human_.equip_[j].equipData_.kaizouSkill_[m];
                                SkillData kaizouSkill = apdat_.skillData_[kaizou[0]];
                                if (!kaizouSkill.Check(0x20))
                                {
                                    continue;
                                }
                                this.AddSkillKouka(-1, kaizouSkill.value_, 0x7fffffff, kaizouSkill.id_);
                            }
                        }
                    }
                    else
                    {
                        SkillData equipSkill = this.human_.equip_[j].GetSkill();
                        if (equipSkill != null)
                        {
                            this.AddSkillKouka(-1, equipSkill.value_, 0x7fffffff, equipSkill.id_);
                        }
                    }
                }
            }
            for (int n = 0; n < apdat_.stageShopData_.Length; n++)
            {
                if ((apdat_.stageShopData_[n] != null) && apdat_.stageShopData_[n].enable_ && (apdat_.stageShopData_[n].skill_ != -1))
                {
                    SkillData shopSkill = apdat_.skillData_[apdat_.stageShopData_[n].skill_];
                    this.AddSkillKouka(-1, shopSkill.value_, 0x7fffffff, shopSkill.id_);
                }
            }
            for (int itemIndex = 0; itemIndex < apdat_.itemData_.Length; itemIndex++)
            {
                if (((apdat_.itemData_[itemIndex] != null) && (apdat_.itemData_[itemIndex].enableNum_ > 0)) && (apdat_.itemData_[itemIndex].skill_ >= 0))
                {
                    SkillData itemSkill = apdat_.skillData_[apdat_.itemData_[itemIndex].skill_];
                    this.AddSkillKouka(-1, itemSkill.value_, 0x7fffffff, itemSkill.id_);
                }
            }
            // Kyodaika adds the second skill, in skill id order, that matches 0x40, skipping the
            // first.
            if (BitUtil.Check(this.flag_, FLAG_KYODAIKA))
            {
                int found = 0;
                for (int skillIndex = 0; skillIndex < apdat_.skillData_.Length; skillIndex++)
                {
                    if (apdat_.skillData_[skillIndex] == null)
                    {
                        continue;
                    }
                    if (SkillData.CheckTypeFlag(apdat_.skillData_[skillIndex].typeFlag_, 0x40L))
                    {
                        if (found == 0)
                        {
                            found++;
                        }
                        else
                        {
                            this.AddSkillKouka(-1, apdat_.skillData_[skillIndex].value_, 0x7fffffff, apdat_.skillData_[skillIndex].id_);
                            break;
                        }
                    }
                }
            }
        }

        public bool IsAttackKuutyuu()
        {
            // Style bits of the battle body: 0x10 kuutyuu, 8 tobidougu, neither tyokusetsu;
            // outside henshin only IsAttackTyokusetsu is true.
            if (this.IsHenshin() && (this.human_.GetBodyEquipData() != null))
            {
                return this.human_.GetBodyEquipData().Check(0x10);
            }
            return false;
        }

        public bool IsAttackTobidougu()
        {
            if (this.IsHenshin() && (this.human_.GetBodyEquipData() != null))
            {
                return this.human_.GetBodyEquipData().Check(8);
            }
            return false;
        }

        public bool IsAttackTyokusetsu()
        {
            if (this.IsHenshin() && (this.human_.GetBodyEquipData() != null))
            {
                return !this.human_.GetBodyEquipData().Check(0x18);
            }
            return true;
        }

        public bool IsDamageOK()
        {
            // Immune while any 0x200 effect is active, and during states 14 and 15.
            if (this.GetSkillKouka(0x200L).Size() > 0)
            {
                return false;
            }
            return ((this.state_ != 14) && (this.state_ != 15));
        }

        public bool IsDamageState()
        {
            return (((((this.damageFrame_ > 0) || (this.state_ == 4)) || (this.state_ == 5)) || ((this.state_ == 6) || (this.state_ == 0x13))) || (this.state_ == 7));
        }

        public bool IsDeath()
        {
            // Zero hp counts as dead only in states 5, 6 and 7, so a fighter at 0 hp that has not
            // reached them is not dead here; escape state 0x13 counts regardless of hp, and state
            // 20 is not included.
            if ((this.GetHp() <= 0) && (((this.state_ == 6) || (this.state_ == 5)) || (this.state_ == 7)))
            {
                return true;
            }
            return (this.state_ == 0x13);
        }

        public bool IsDoku()
        {
            return (this.GetSkillKouka(4L).Size() > 0);
        }

        public bool IsHenshin()
        {
            // Requires both the flag and equipment in slot 0.
            return ((this.human_.equip_[0] != null) && BitUtil.Check(this.flag_, FLAG_HENSHIN));
        }

        public bool IsKnockBack()
        {
            return (this.state_ == 4);
        }

        public bool IsPiyoPiyo()
        {
            return (this.GetSkillKouka(2L).Size() > 0);
        }

        public bool IsPinch()
        {
            // Below half of max: with max 301 the threshold is 150, so 149 is a pinch.
            return (this.GetHp() < ((this.GetHpMax() * 50) / 100));
        }

        public bool IsSky()
        {
            if (this.IsHenshin())
            {
                EquipData bodyEquipData = this.human_.GetBodyEquipData();
                if ((bodyEquipData != null) && bodyEquipData.Check(0x10))
                {
                    return true;
                }
            }
            return false;
        }

        public bool IsTobidoubu()
        {
            if (this.IsHenshin())
            {
                EquipData bodyEquipData = this.human_.GetBodyEquipData();
                if ((bodyEquipData != null) && bodyEquipData.Check(8))
                {
                    return true;
                }
            }
            return false;
        }

        public bool IsTouchAttackOK()
        {
            return (((this.state_ != 14) && (this.state_ != 15)) && (!this.IsKnockBack() && !this.IsPiyoPiyo()));
        }

        public void Damage(StageHuman src, int damage, bool change_state)
        {
            // Defaults to a non-critical, history-writing, non-gattaiwaza hit.
            this.Damage(src, damage, change_state, false, false, true);
        }

        public void Damage(StageHuman src, int damage, bool change_state, bool critical, bool gattaiwaza, bool history)
        {
            this.Damage(src, damage, change_state, critical, gattaiwaza, history, null, false);
        }

        public void Damage(StageHuman src, int damage, bool change_state, bool critical, bool gattaiwaza, bool history, SkillData skill, bool doku)
        {
            this.Damage(src, damage, change_state, critical, gattaiwaza, history, skill, doku, false);
        }

        /// <summary>
        /// Applies one hit: sound, effect placement, immunity check, hp loss, colour and hit
        /// effects by element affinity, score for hits on enemies, damage numbers, history text,
        /// death handling and hit reaction, then for enemies gattaiwaza points, a coin chance,
        /// combo tracking and combo bonuses.
        /// </summary>
        public void Damage(StageHuman src, int damage, bool change_state, bool critical, bool gattaiwaza, bool history, SkillData skill, bool doku, bool engo)
        {
            if (this.type_ == 0)
            {
                apdat_.PlaySe(0x2e);
            }
            else
            {
                apdat_.PlaySe(13);
            }
            int effectX = this.headCenterX_ + AppData.Random2(10);
            int effectY = ((int) this.y_) + (this.headOffY_ / 2);
            // Kyodaika fighters use fixed screen positions, the left side for enemies and the
            // right side for residents.
            if (BitUtil.Check(this.flag_, FLAG_KYODAIKA))
            {
                if (this.type_ == 1)
                {
                    effectX = 15 + ((GameView.GetInstance().GetGameWidth() - StageForm.STAGE_W) / 2) + AppData.Random2(36) + 61;
                }
                else
                {
                    effectX = 15 + ((GameView.GetInstance().GetGameWidth() - StageForm.STAGE_W) / 2) + AppData.Random2(36) + 360 - 122 - 15;
                }
                effectY = 152 + AppData.Random2(12) - 70;
            }
            // An immune target only shows a guard; stage state 11 overrides the immunity.
            if (!this.IsDamageOK() && (apdat_.frmStage_.state_ != 11))
            {
                effectX += AppData.Random2(6);
                effectY += AppData.Random2(16);
                apdat_.AddEffectGuard(apdat_.frmStage_.effects_, effectX, effectY, 0);
                return;
            }
            int oldHp = this.GetHp();
            this.SubHp(damage);
            // Gattaiwaza hits add to specialDamage_ and refresh its 60-frame timer.
            if (gattaiwaza)
            {
                this.specialDamage_ += damage;
                this.specialDamageFrame_ = 60;
            }
            int srcElement = src.GetElement();
            int affinity = this.GetElementAffinity(srcElement, this.GetElement());
            int damageColor = -1;
            // Damage colours are 42, 36 or 30 plus the attacker's element for GOOD, BAD and
            // neutral affinity.
            if (affinity == 0)
            {
                damageColor = 42 + srcElement;
            }
            else if (affinity == 1)
            {
                damageColor = 36 + srcElement;
            }
            else if (affinity == 2)
            {
                damageColor = 30 + srcElement;
            }
            if (change_state)
            {
                if (affinity == 0)
                {
                    apdat_.AddEffectStageObjAnimation(apdat_.frmStage_.effects_, 156 + srcElement, effectX, effectY, 0);
                }
                else if (affinity == 2)
                {
                    apdat_.AddEffectStageObjAnimation(apdat_.frmStage_.effects_, 150 + srcElement, effectX, effectY, 0);
                }
            }
            // Plain attacks from kuutyuu or tobidougu attackers add an attack-style effect.
            if (!doku && !gattaiwaza && (skill == null))
            {
                if (src.IsSky())
                {
                    apdat_.AddEffectStageObjAnimation(apdat_.frmStage_.effects_, 31, effectX, effectY, 0);
                }
                else if (src.IsTobidoubu())
                {
                    apdat_.AddEffectStageObjAnimation(apdat_.frmStage_.effects_, 32, effectX, effectY, 0);
                }
            }
            if (this.type_ == 1)
            {
                // Hits on enemies score damage times a SCORE_POINT entry per affinity, plus
                // entries for critical, skill and henshin attacker, then the attacker's 0x20000000
                // percent bonus and a combo bonus of comboNum + 10 percent: 200 with combo 5 gains
                // 15 percent, giving 230.
                int score = 0;
                if (affinity == 0)
                {
                    score += damage * StageMap.SCORE_POINT[1];
                }
                else if (affinity == 1)
                {
                    score += damage * StageMap.SCORE_POINT[2];
                }
                else if (affinity == 2)
                {
                    score += damage * StageMap.SCORE_POINT[0];
                }
                if (critical)
                {
                    score += damage * StageMap.SCORE_POINT[10];
                }
                if (skill != null)
                {
                    score += damage * StageMap.SCORE_POINT[3];
                }
                if ((src != null) && src.IsHenshin())
                {
                    score += damage * StageMap.SCORE_POINT[4];
                }
                int scoreBonus = src.GetSkillKoukaValue(0x20000000L);
                score += (score * scoreBonus) / 100;
                if (apdat_.stageMap_.comboNum_ > 0)
                {
                    score += (score * (apdat_.stageMap_.comboNum_ + 10)) / 100;
                }
                if (score > 0)
                {
                    apdat_.stageMap_.AddScore(score);
                }
            }
            if (!critical)
            {
                apdat_.AddEffectDamage(apdat_.frmStage_.effects_, effectX, effectY, damage, damageColor, (this.type_ == 0) ? 1 : 0);
            }
            else
            {
                apdat_.AddEffectDamageCritical(apdat_.frmStage_.effects_, effectX, effectY, damage, 42 + srcElement, 0);
            }
            string message = null;
            int icon = -1;
            // While the target lives, plain or skill hits report affinity or a random line (a
            // skill name overrides it), and engo or critical hits report the damage; a kill is
            // reported only when hp crossed from positive to zero in this hit.
            if (history)
            {
                if (this.type_ == 1)
                {
                    if (this.GetHp() > 0)
                    {
                        if ((!critical && !gattaiwaza && !engo) || (skill != null))
                        {
                            if (affinity == 0)
                            {
                                message = Language.LT("弱点属性で攻撃!!", string.Empty);
                                icon = 2;
                            }
                            else if (affinity == 1)
                            {
                                message = Language.LT("攻撃ききづらい!?", string.Empty);
                                icon = 3;
                            }
                            else
                            {
                                string[] messages = new string[] { Language.LT("ﾋｰﾛ-ﾊﾟﾝﾁさく裂!!", string.Empty), Language.LT("ﾋｰﾛ-ｷｯｸが命中!!", string.Empty), Language.LT("ﾋｰﾛ-ﾁｮｯﾌﾟがHIT!!", string.Empty) };
                                message = messages[AppData.Random(messages.Length)];
                            }
                            if (skill != null)
                            {
                                message = skill.name_ + "!!";
                            }
                        }
                        else if (engo)
                        {
                            message = StringUtil.Replace(Language.LT("援護射撃!!", string.Empty), JString.ValueOf(damage));
                            icon = 5;
                        }
                        else if (gattaiwaza)
                        {
                            message = null;
                        }
                        else if (critical)
                        {
                            message = StringUtil.Replace(Language.LT("ｸﾘﾃｨｶﾙﾋｯﾄ!!", string.Empty), JString.ValueOf(damage));
                            icon = 4;
                        }
                    }
                    else if (oldHp > 0)
                    {
                        message = StringUtil.Replace(Language.LT("<0>を倒した!!", string.Empty), this.GetName());
                    }
                }
                else if (this.GetHp() > 0)
                {
                    if ((!critical && !gattaiwaza) || (skill != null))
                    {
                        if (affinity == 0)
                        {
                            message = Language.LT("弱点を突かれた", string.Empty);
                            icon = 2;
                        }
                        else if (affinity == 1)
                        {
                            message = Language.LT("攻撃を受け止めた", string.Empty);
                            icon = 3;
                        }
                        else
                        {
                            string[] messages = new string[] { Language.LT("敵のﾊﾟﾝﾁがﾋｯﾄ", string.Empty), Language.LT("敵のｷｯｸがﾋｯﾄ", string.Empty), Language.LT("敵の体当たりがﾋｯﾄ", string.Empty) };
                            message = messages[AppData.Random(messages.Length)];
                        }
                        if (skill != null)
                        {
                            message = skill.name_ + "!!";
                        }
                    }
                    else if (gattaiwaza)
                    {
                        message = null;
                    }
                    else if (critical && (skill == null))
                    {
                        message = Language.LT("クリティカルヒット…", string.Empty);
                        icon = 4;
                    }
                }
                else if (oldHp > 0)
                {
                    message = StringUtil.Replace(Language.LT("<0>が倒れた…", string.Empty), this.GetName());
                }
                if (message != null)
                {
                    // Engo hits are recorded without a source.
                    if (!engo)
                    {
                        apdat_.stageMap_.AddStageHistory(message, src, this, icon, damage);
                    }
                    else
                    {
                        apdat_.stageMap_.AddStageHistory(message, null, this, icon, damage);
                    }
                }
            }
            // A gattaiwaza kill only grants bonus 23 on the boss and leaves the kill to Control's
            // gattaiwaza state; any other lethal hit on a fighter not already dead awards bonuses
            // and calls KillHuman.
            if (this.GetHp() <= 0)
            {
                if (gattaiwaza)
                {
                    if (this == apdat_.stageMap_.GetBoss())
                    {
                        if (gattaiwaza || (apdat_.frmStage_.state_ == 11))
                        {
                            if (!apdat_.stageMap_.ExistBattleBonus(apdat_.battleBonusData_[23]))
                            {
                                apdat_.stageMap_.AddBattleBonus(apdat_.battleBonusData_[23], src, 0);
                            }
                        }
                    }
                }
                else if (!this.IsDeath())
                {
                    if (this.type_ == 1)
                    {
                        if (skill != null)
                        {
                            apdat_.stageMap_.AddBattleBonus(apdat_.battleBonusData_[22], src, 0);
                        }
                        // Bonuses 23 and 24 go to the boss kill; on stages with flag 2 they count
                        // only for a kyodaika boss.
                        if (!apdat_.currentStage_.Check(2))
                        {
                            StageHuman boss = apdat_.stageMap_.GetBoss();
                            if (this == boss)
                            {
                                if (gattaiwaza || (apdat_.frmStage_.state_ == 11))
                                {
                                    if (!apdat_.stageMap_.ExistBattleBonus(apdat_.battleBonusData_[23]))
                                    {
                                        apdat_.stageMap_.AddBattleBonus(apdat_.battleBonusData_[23], src, 0);
                                    }
                                }
                                if ((src != null) && BitUtil.Check(src.flag_, FLAG_ROBOT) && !apdat_.stageMap_.ExistBattleBonus(apdat_.battleBonusData_[24]))
                                {
                                    apdat_.stageMap_.AddBattleBonus(apdat_.battleBonusData_[24], src, 0);
                                }
                            }
                        }
                        else
                        {
                            StageHuman boss = apdat_.stageMap_.GetBoss();
                            if ((this == boss) && BitUtil.Check(this.flag_, FLAG_KYODAIKA))
                            {
                                if (gattaiwaza || (apdat_.frmStage_.state_ == 11))
                                {
                                    if (!apdat_.stageMap_.ExistBattleBonus(apdat_.battleBonusData_[23]))
                                    {
                                        apdat_.stageMap_.AddBattleBonus(apdat_.battleBonusData_[23], src, 0);
                                    }
                                }
                                if ((src != null) && BitUtil.Check(src.flag_, FLAG_ROBOT) && !apdat_.stageMap_.ExistBattleBonus(apdat_.battleBonusData_[24]))
                                {
                                    apdat_.stageMap_.AddBattleBonus(apdat_.battleBonusData_[24], src, 0);
                                }
                            }
                        }
                    }
                    else
                    {
                        // A resident going down grants bonus 25 with itself as the subject.
                        apdat_.stageMap_.AddBattleBonus(apdat_.battleBonusData_[25], this, 0);
                    }
                    if (!BitUtil.Check(this.flag_, FLAG_KYODAIKA))
                    {
                        int fukiX = ((int) this.x_) + AppData.Random2(24);
                        int fukiY = this.headTopY_ + AppData.Random2(12);
                        apdat_.AddEffectSpFuki(apdat_.frmStage_.effects_, fukiX, fukiY, 29);
                    }
                    this.KillHuman(src);
                }
            }
            else if (change_state)
            {
                // A surviving target of a state-changing hit: a critical clears its queue and
                // forces knockback unless already in it; otherwise enemies flinch for 2 frames and
                // residents for 10.
                if (critical)
                {
                    this.ClearScript();
                    if (this.state_ != 4)
                    {
                        this.ChangeState(4, 0, true);
                    }
                }
                else if (this.state_ != 4)
                {
                    if (this.type_ == 1)
                    {
                        this.damageFrame_ = 2;
                    }
                    else
                    {
                        this.damageFrame_ = 10;
                        // An index of 0 puts the 10-frame wait ahead of everything queued, so the
                        // resident pauses before its next action; the index is then set to -1.
                        this.insertScriptIndex_ = 0;
                        this.AddCommandWait(this.script_, 10, true);
                        this.insertScriptIndex_ = -1;
                    }
                }
            }
            if (this.type_ == 1)
            {
                // Henshin attackers drop gattaiwaza points: 2 on GOOD, 1 on neutral, none on BAD,
                // doubled when a roll is under the target's 0x10000 effect total.
                if (!gattaiwaza && src.IsHenshin())
                {
                    int pointCount = 0;
                    if (affinity == 0)
                    {
                        pointCount = 2;
                    }
                    if (affinity == 2)
                    {
                        pointCount = 1;
                    }
                    int doubleRatio = this.GetSkillKoukaValue(0x10000L);
                    if (AppData.Random(100) < doubleRatio)
                    {
                        pointCount *= 2;
                    }
                    for (int i = 0; i < pointCount; i++)
                    {
                        apdat_.stageMap_.AddEffectGattaiwazaPoint((int) this.x_, (int) this.y_, this.GetElement(), 0);
                    }
                }
                // Critical or knockback hits from non-skill attacks have a 50 percent chance to
                // drop one coin worth the enemy's money value, or the boss's when that is zero.
                if (critical || (this.state_ == 4))
                {
                    if (skill == null)
                    {
                        int money = apdat_.currentStage_.GetEnemyMoney(this.enemyIndex_);
                        if (money == 0)
                        {
                            money = apdat_.currentStage_.GetBossMoney(this.bossIndex_);
                        }
                        if (money > 0)
                        {
                            int chance = AppData.Random(2);
                            if ((chance == 0) && (money > 0))
                            {
                                this.AddCoin(money, 1);
                            }
                        }
                    }
                }
                // Combos: a hit in the same element as the last extends the chain and shows its
                // count; a new element restarts it at 1 unless the attacker is a robot, and plain
                // attacks from non-henshin or element-0 attackers reset it. Every extension or
                // restart sets the combo timer to 40.
                if (!gattaiwaza && !doku && !engo)
                {
                    if (skill != null)
                    {
                        if (skill.element_ != -1)
                        {
                            if (apdat_.stageMap_.comboLastAttackElement_ == skill.element_)
                            {
                                if (apdat_.stageMap_.comboNum_ > 0)
                                {
                                    apdat_.AddEffectCombo(apdat_.frmStage_.effects_, effectX, effectY - 16, apdat_.stageMap_.comboNum_, 0);
                                }
                                apdat_.stageMap_.comboNum_ += 1;
                                apdat_.stageMap_.comboFrame_ = 40;
                            }
                            else if (!BitUtil.Check(src.flag_, FLAG_ROBOT))
                            {
                                apdat_.stageMap_.comboFrame_ = 40;
                                apdat_.stageMap_.comboNum_ = 1;
                                apdat_.stageMap_.comboLastAttackElement_ = src.GetElement();
                            }
                        }
                    }
                    else if (src != null)
                    {
                        if (src.IsHenshin() && (src.GetElement() != 0))
                        {
                            if (apdat_.stageMap_.comboLastAttackElement_ == src.GetElement())
                            {
                                if (apdat_.stageMap_.comboNum_ > 0)
                                {
                                    apdat_.AddEffectCombo(apdat_.frmStage_.effects_, effectX, effectY - 16, apdat_.stageMap_.comboNum_, 0);
                                }
                                apdat_.stageMap_.comboNum_ += 1;
                                apdat_.stageMap_.comboFrame_ = 40;
                            }
                            else if (!BitUtil.Check(src.flag_, FLAG_ROBOT))
                            {
                                apdat_.stageMap_.comboFrame_ = 40;
                                apdat_.stageMap_.comboNum_ = 1;
                                apdat_.stageMap_.comboLastAttackElement_ = src.GetElement();
                            }
                        }
                        else
                        {
                            apdat_.stageMap_.comboLastAttackElement_ = -1;
                            apdat_.stageMap_.comboNum_ = 0;
                            apdat_.stageMap_.comboFrame_ = 0;
                        }
                    }
                }
                // Combo bonuses trigger at counts 6, 11, 16 and so on up to 51, mapping to bonus
                // entries 12 through 21 (count 6 + 5k gives entry 12 + k).
                if (apdat_.stageMap_.comboNum_ == 6)
                {
                    apdat_.stageMap_.AddBattleBonus(apdat_.battleBonusData_[12], src, 0);
                }
                if (apdat_.stageMap_.comboNum_ == 11)
                {
                    apdat_.stageMap_.AddBattleBonus(apdat_.battleBonusData_[13], src, 0);
                }
                if (apdat_.stageMap_.comboNum_ == 16)
                {
                    apdat_.stageMap_.AddBattleBonus(apdat_.battleBonusData_[14], src, 0);
                }
                if (apdat_.stageMap_.comboNum_ == 21)
                {
                    apdat_.stageMap_.AddBattleBonus(apdat_.battleBonusData_[15], src, 0);
                }
                if (apdat_.stageMap_.comboNum_ == 26)
                {
                    apdat_.stageMap_.AddBattleBonus(apdat_.battleBonusData_[16], src, 0);
                }
                if (apdat_.stageMap_.comboNum_ == 31)
                {
                    apdat_.stageMap_.AddBattleBonus(apdat_.battleBonusData_[17], src, 0);
                }
                if (apdat_.stageMap_.comboNum_ == 36)
                {
                    apdat_.stageMap_.AddBattleBonus(apdat_.battleBonusData_[18], src, 0);
                }
                if (apdat_.stageMap_.comboNum_ == 41)
                {
                    apdat_.stageMap_.AddBattleBonus(apdat_.battleBonusData_[19], src, 0);
                }
                if (apdat_.stageMap_.comboNum_ == 46)
                {
                    apdat_.stageMap_.AddBattleBonus(apdat_.battleBonusData_[20], src, 0);
                }
                if (apdat_.stageMap_.comboNum_ == 51)
                {
                    apdat_.stageMap_.AddBattleBonus(apdat_.battleBonusData_[21], src, 0);
                }
            }
            else if (!apdat_.CheckAlreadyEvent(129))
            {
                // A hit on a resident runs event 129 the first time.
                apdat_.ExecEvent(129, null, null);
            }
        }

        public void KillHuman(StageHuman src)
        {
            // Zeroes hp and clears queues, skill effects and params; for enemies it then handles
            // boss transitions, stage finish, rewards, drops and respawns, and finally puts the
            // fighter into state 5 unless it is already in 5, 7 or 20.
            this.SetHp(0);
            this.ClearScript();
            this.ClearDelayScript();
            this.skillKouka_.RemoveAllElements();
            this.params_.RemoveAllElements();
            if (this.type_ == 1)
            {
                bool drop = true;
                // An enemy already in states 5, 7 or 20 drops nothing.
                if ((this.state_ == 5) || (this.state_ == 7) || (this.state_ == 20))
                {
                    drop = false;
                }
                // On a boss map with no enemies left and stage flag 2: killing another enemy makes
                // the boss enter state 5 and turn kyodaika at once; killing the boss marks
                // FLAG_KYODAIKA_PRE so it turns kyodaika at frame 40 of its fall. Neither drops
                // loot.
                if (apdat_.stageMap_.IsBoss())
                {
                    if (apdat_.stageMap_.GetAliveEnemyList().Size() == 0)
                    {
                        if (apdat_.currentStage_.Check(2) && !BitUtil.Check(this.flag_, FLAG_KYODAIKA))
                        {
                            StageHuman boss = apdat_.stageMap_.GetBoss();
                            if (this != boss)
                            {
                                boss.ChangeState(5);
                                boss.ToKyodaika();
                                drop = false;
                            }
                            else
                            {
                                boss.flag_ = BitUtil.On(boss.flag_, FLAG_KYODAIKA_PRE);
                                drop = false;
                            }
                        }
                    }
                    // The stage ends when the boss dies on an ordinary stage (state 7) or the
                    // kyodaika boss dies on a flag-2 stage (state 20). All zentai attacks and
                    // every fighter's skill effects are then cleared, and each enemy still above 0
                    // hp is killed with the same source.
                    bool stageFinished = false;
                    if (!apdat_.currentStage_.Check(2))
                    {
                        StageHuman boss = apdat_.stageMap_.GetBoss();
                        if (this == boss)
                        {
                            stageFinished = true;
                            this.ChangeState(7, 0, false);
                        }
                    }
                    else if (apdat_.currentStage_.Check(2) && (BitUtil.Check(this.flag_, FLAG_KYODAIKA) && !BitUtil.Check(this.flag_, FLAG_KYODAIKA_PRE)))
                    {
                        stageFinished = true;
                        this.ChangeState(20, 0, false);
                    }
                    if (stageFinished)
                    {
                        apdat_.stageMap_.zentaiKougeki_.RemoveAllElements();
                        for (int i = 0; i < apdat_.battleHumans_.Size(); i++)
                        {
                            StageHuman other = apdat_.battleHumans_.ElementAt(i);
                            other.skillKouka_.RemoveAllElements();
                            if ((other.type_ == 1) && (other.GetHp() > 0))
                            {
                                other.KillHuman(src);
                            }
                        }
                    }
                }
                // Save counter 0x24 counts enemy kills, capped at int.MaxValue.
                apdat_.save_.ints[0x24] = AppData.ClampMax(apdat_.save_.ints[0x24] + 1, 0x7fffffff);
                // Half the kills of a henshin enemy by a non-friend resident credit a kaizou
                // reward to that resident's slot-0 equipment id, counting up to 10.
                if (((this.IsHenshin() && (AppData.Random(2) == 0)) && (src.human_ != null)) && (src.human_.friend_ == null))
                {
                    bool found = false;
                    for (int j = 0; j < apdat_.reward_kaizou_list_.Size(); j++)
                    {
                        int[] reward = apdat_.reward_kaizou_list_.ElementAt(j);
                        if (src.human_.equip_[0].equipData_.id_ == reward[0])
                        {
                            if (reward[1] < 10)
                            {
                                reward[1]++;
                            }
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        apdat_.reward_kaizou_list_.AddElement(new int[] { src.human_.equip_[0].equipData_.id_, 1 });
                    }
                }
                // Exp comes from the enemy table, else the boss table, raised by the source's
                // 0x40000 percent, at least 1 when any bonus exists: 25 exp with 3 percent gives
                // 26.
                if (drop)
                {
                    int count = 1;
                    int amount = 1;
                    amount = apdat_.currentStage_.GetEnemyExp(this.enemyIndex_);
                    if (amount == 0)
                    {
                        amount = apdat_.currentStage_.GetBossExp(this.bossIndex_);
                    }
                    if (amount > 0)
                    {
                        int expBonus = src.GetSkillKoukaValue(0x40000L);
                        int bonusExp = (amount * expBonus) / 100;
                        if ((expBonus > 0) && (bonusExp <= 0))
                        {
                            bonusExp = 1;
                        }
                        amount += bonusExp;
                        this.AddTreasure(2, amount, count);
                    }
                    // Money takes the boss value when positive, is split over 2 or 3 coins of at
                    // least 1 each, and each coin gets the source's 0x80000 percent, at least 1:
                    // 100 over 3 coins is 33 each, 34 with a 3 percent bonus.
                    amount = apdat_.currentStage_.GetEnemyMoney(this.enemyIndex_);
                    int bossMoney = apdat_.currentStage_.GetBossMoney(this.bossIndex_);
                    if (bossMoney > 0)
                    {
                        amount = bossMoney;
                    }
                    count = 2 + AppData.Random(2);
                    if (amount > 0)
                    {
                        amount /= count;
                        if (amount <= 0)
                        {
                            amount = 1;
                        }
                        int moneyBonus = src.GetSkillKoukaValue(0x80000L);
                        int bonusMoney = (amount * moneyBonus) / 100;
                        if ((moneyBonus > 0) && (bonusMoney <= 0))
                        {
                            bonusMoney = 1;
                        }
                        amount += bonusMoney;
                        this.AddTreasure(1, amount, count);
                    }
                    count = 1;
                    ItemData item = null;
                    // The item roll passes the source's 0x400 effect total to the stage, trying
                    // the enemy table before the boss table.
                    item = apdat_.currentStage_.GetEnemyItem(this.enemyIndex_, src.GetSkillKoukaValue(0x400L));
                    if (item == null)
                    {
                        item = apdat_.currentStage_.GetBossItem(this.bossIndex_, src.GetSkillKoukaValue(0x400L));
                    }
                    if (item != null)
                    {
                        this.AddTreasure(0, item.id_, count);
                    }
                    EquipData bodyEquipData = this.human_.GetBodyEquipData();
                    // Body equipment passing Check(0xe0) always drops a rare treasure; otherwise
                    // an enemy not stolen from has a 1 in 200 chance. Event 0x87 runs on the first
                    // rare drop.
                    if ((bodyEquipData != null) && bodyEquipData.Check(0xe0))
                    {
                        int rareIndex = AppData.Random(bodyEquipData.rareExecScript_.Length);
                        Treasure treasure = apdat_.stageMap_.AddTreasure(0, this.x_, this.y_, this.x_, this.y_, rareIndex);
                        treasure.rare_ = true;
                        treasure.equipId_ = bodyEquipData.id_;
                        treasure.ChangeState(0);
                        if (!apdat_.CheckAlreadyEvent(0x87))
                        {
                            apdat_.ExecEvent(0x87, null, null);
                        }
                    }
                    else if ((bodyEquipData != null) && !this.rareDrop_ && (AppData.Random(200) < 1))
                    {
                        int rareIndex = AppData.Random(bodyEquipData.rareExecScript_.Length);
                        Treasure treasure = apdat_.stageMap_.AddTreasure(0, this.x_, this.y_, this.x_, this.y_, rareIndex);
                        treasure.rare_ = true;
                        treasure.equipId_ = bodyEquipData.id_;
                        treasure.ChangeState(0);
                        if (!apdat_.CheckAlreadyEvent(0x87))
                        {
                            apdat_.ExecEvent(0x87, null, null);
                        }
                    }
                }
                // Stage type 1 spawns a replacement at the dead enemy's position, dropping from z
                // 240, while fewer than enemyNum have been killed and spawned; the one that brings
                // the count to enemyNum comes from the boss list, so with enemyNum 10 the tenth
                // spawned is a boss.
                if (apdat_.currentStage_.type_ == 1)
                {
                    apdat_.currentStage_.killCount_++;
                    if ((apdat_.currentStage_.killCount_ < apdat_.currentStage_.enemyNum_) && (apdat_.stageMap_.stageEnemies_.Size() < apdat_.currentStage_.enemyNum_))
                    {
                        if (apdat_.stageMap_.stageEnemies_.Size() == (apdat_.currentStage_.enemyNum_ - 1))
                        {
                            EquipData[][] bossList = apdat_.currentStage_.GetBossList();
                            StageHuman newBoss = apdat_.stageMap_.MakeRandomEnemy(this.x_, this.y_, bossList, true);
                            newBoss.z_ = 240f;
                            apdat_.stageMap_.stageEnemies_.AddElement(newBoss);
                            apdat_.humans_.AddElement(newBoss.human_);
                            apdat_.battleHumans_.AddElement(newBoss);
                        }
                        else
                        {
                            EquipData[][] enemyList = apdat_.currentStage_.GetEnemyList();
                            StageHuman newEnemy = apdat_.stageMap_.MakeRandomEnemy(this.x_, this.y_, enemyList, false);
                            newEnemy.z_ = 240f;
                            apdat_.stageMap_.stageEnemies_.AddElement(newEnemy);
                            apdat_.humans_.AddElement(newEnemy.human_);
                            apdat_.battleHumans_.AddElement(newEnemy);
                        }
                    }
                }
            }
            // A boss already put into 7 or 20 above keeps that state instead of the ordinary
            // pre-death fall.
            if (((this.state_ != 5) && (this.state_ != 7)) && (this.state_ != 20))
            {
                this.ChangeState(5, 0, false);
            }
        }

        public void RandomDropObject(int bonus_ratio, StageHuman src)
        {
            // With bonus_ratio percent chance: an enemy-table item only while no item treasure is
            // on the map, else a boss-table item; if neither yields an item, money split over 2 or
            // 3 coins with the source's 0x80000 bonus, as in KillHuman.
            int count = 1;
            int money = 1;
            int chance = AppData.Random(100);
            if (chance < bonus_ratio)
            {
                ItemData item = null;
                if (apdat_.stageMap_.GetTreasureNum(0) == 0)
                {
                    item = apdat_.currentStage_.GetEnemyItem(this.enemyIndex_, src.GetSkillKoukaValue(0x400L));
                }
                if (item == null)
                {
                    item = apdat_.currentStage_.GetBossItem(this.bossIndex_, src.GetSkillKoukaValue(0x400L));
                }
                if (item != null)
                {
                    this.AddTreasure(0, item.id_, count);
                }
                if (item == null)
                {
                    money = apdat_.currentStage_.GetEnemyMoney(this.enemyIndex_);
                    if (money == 0)
                    {
                        money = apdat_.currentStage_.GetBossMoney(this.bossIndex_);
                    }
                    count = 2 + AppData.Random(2);
                    if (money > 0)
                    {
                        money /= count;
                        if (money <= 0)
                        {
                            money = 1;
                        }
                        int moneyBonus = src.GetSkillKoukaValue(0x80000L);
                        int bonusMoney = (money * moneyBonus) / 100;
                        if ((moneyBonus > 0) && (bonusMoney <= 0))
                        {
                            bonusMoney = 1;
                        }
                        money += bonusMoney;
                        this.AddTreasure(1, money, count);
                    }
                }
            }
        }

        public int SearchScript(Vector<int[]> scripts, int id)
        {
            // Index of the first command with opcode id, or -1.
            for (int i = 0; i < scripts.Size(); i++)
            {
                if (scripts.ElementAt(i)[0] == id)
                {
                    return i;
                }
            }
            return -1;
        }

        public void SetFukidashi(int id, int time, int wait)
        {
            // Shows fukidashi id for time UpdateParameter ticks, with both counters restarted; -1
            // hides it.
            this.fukidashiNo_ = id;
            this.fukidashiTimeMax_ = time;
            this.fukidashiTime_ = 0;
            this.fukidashiWait_ = 0;
        }

        public void SubSecond(int add)
        {
            // Adds add to the gauge and MP and, once the gauge covers one action, queues it.
            // Nothing happens while hidden or dead, during a stage knockback, for enemies during
            // the stage lock, while airborne, in stage states 7 or 8, with a piyopiyo effect, or
            // for a robot with queued commands or the attack button held.
            if (!this.Visible() || this.IsDeath())
            {
                return;
            }
            if (apdat_.stageMap_.IsKnockback(1))
            {
                return;
            }
            if ((apdat_.stageMap_.lockSubSecond_ > 0) && (this.type_ == 1))
            {
                return;
            }
            if (this.z_ > 0f)
            {
                return;
            }
            if ((apdat_.frmStage_.state_ == 7) || (apdat_.frmStage_.state_ == 8))
            {
                return;
            }
            if (this.IsPiyoPiyo())
            {
                return;
            }
            if (BitUtil.Check(this.flag_, FLAG_ROBOT))
            {
                if ((this.script_.Size() > 0) || apdat_.stageMap_.pressKougekiButton_)
                {
                    return;
                }
            }
            this.powerGauge_ += add;
            this.AddMp(add);
            if (this.powerGauge_ >= this.GetPowerGaugeSubValue())
            {
                StageHuman target = this.GetAttackRandomResident();
                // Robot residents target the stage's attack enemy; every other fighter uses
                // GetAttackRandomResident.
                if ((this.type_ == 0) && BitUtil.Check(this.flag_, FLAG_ROBOT))
                {
                    target = apdat_.stageMap_.GetAttackEnemy();
                }
                bool escaped = false;
                // Outside type-1 stages an enemy may flee instead, with its body equipment's
                // escape_ percent.
                if ((this.type_ == 1) && (apdat_.currentStage_.type_ != 1))
                {
                    EquipData bodyEquipData = this.human_.GetBodyEquipData();
                    if ((bodyEquipData != null) && (AppData.Random(100) < bodyEquipData.escape_))
                    {
                        escaped = true;
                        this.ChangeState(0x13, 0, false);
                        string msg = Language.LT("逃げられた…", string.Empty);
                        apdat_.stageMap_.AddStageHistory(msg, this, null, -1, -1);
                    }
                }
                if ((target != null) && !escaped)
                {
                    // With full MP the fighter queues state 14 (residents also show an effect);
                    // otherwise it queues attack state 3 and an ATTACK on the target. The cost is
                    // only taken when a target existed, so without one the gauge stays full and
                    // fires again next call.
                    if (this.GetMp() >= this.GetMpMax())
                    {
                        if (this.type_ == 0)
                        {
                            int scale = this.GetScale(true);
                            apdat_.AddEffectStageObjAnimation(apdat_.frmStage_.effects_, 0x13, (int) this.x_, (int) this.y_, scale, 0);
                        }
                        this.human_.mp_ = this.GetMpMax();
                        this.AddCommandState(this.script_, 14);
                        this.powerGauge_ -= this.GetPowerGaugeSubValue();
                    }
                    else
                    {
                        this.AddCommandState(this.script_, 3);
                        this.AddCommandAttack(this.script_, apdat_.battleHumans_.IndexOf(target));
                        this.powerGauge_ -= this.GetPowerGaugeSubValue();
                    }
                }
                // Any enemy reaching this point records its target for AI mode 3 and sets
                // lockSubSecond_ to 5, which holds every enemy's charge while positive.
                if (this.type_ == 1)
                {
                    apdat_.stageMap_.lastTargetResident_ = target;
                    apdat_.stageMap_.lockSubSecond_ = 5;
                }
            }
        }

        public bool Move(float x, float y, float rapid)
        {
            // Steps toward (x, y) and returns true only on arrival; Update applies the velocity.
            // rapid in [0, 0.1) means the default move speed, a negative rapid teleports, and a
            // target within 0.5 px snaps. A step longer than the remaining distance is shortened
            // to it. From (0,0) to (3,4) at 2.23, the velocity becomes (1.338, 1.784).
            if ((0f <= rapid) && (rapid < 0.1f))
            {
                rapid = this.GetMoveSpeed();
            }
            float dx = x - this.x_;
            float dy = y - this.y_;
            if (rapid < 0f)
            {
                this.x_ = x;
                this.y_ = y;
                return true;
            }
            float distanceSq = (dx * dx) + (dy * dy);
            if (distanceSq < 0.25f)
            {
                this.x_ = x;
                this.y_ = y;
                return true;
            }
            if ((distanceSq < (rapid * rapid)) && (FastMath.FloatToInnerInt(distanceSq) >= 0))
            {
                rapid = FastMath.Sqrt(distanceSq);
            }
            // The Z axis of the 3D vector carries the stage y, so Normalize works on the floor
            // plane.
            Vector3D direction = new Vector3D(dx, 0f, dy);
            direction.Normalize();
            this.vx_ = direction.GetX() * rapid;
            this.vy_ = direction.GetZ() * rapid;
            return false;
        }

        public void Script(Vector<int[]> scripts)
        {
            // Runs commands from the head until the queue empties or one is still in progress.
            // insertScriptIndex_ is set to 1 before each command, so whatever it adds goes right
            // after it and ahead of older commands.
            while (scripts.Size() > 0)
            {
                this.insertScriptIndex_ = 1;
                this.insertDelayScriptIndex_ = 1;
                int[] script = this.GetFirstScript(scripts);
                int scriptId = script[0];
                try
                {
                    if (this._script(scripts))
                    {
                        break;
                    }
                }
                catch (System.Exception exception)
                {
                    Log.Info("scrId:" + scriptId, (System.Exception) null);
                    Log.Info(exception);
                }
                finally
                {
                    this.insertScriptIndex_ = -1;
                    this.insertDelayScriptIndex_ = 1;
                }
            }
        }

        public int[] GetFirstScript(Vector<int[]> scripts)
        {
            // Null on an empty queue.
            if (scripts.Size() == 0)
            {
                return null;
            }
            return scripts.FirstElement();
        }

        public void Update()
        {
            // One tick. Scripts run before frame_ advances, so a state set by a command reaches
            // frame 1 on this same call, as state 14's first-frame check expects; vx_/vy_ set by
            // MOVE are applied later in the same call.
            this.overwriteSeb_ = -1;
            this.frameAura_ = (this.frameAura_ + 1) % 0x7fffffff;
            this.Script(this.script_);
            this.Script(this.delayScript_);
            int frameStep = 1;
            // Fast movers advance state 0's frame by 2 per call.
            if (this.GetMoveSpeed() >= 4f)
            {
                frameStep = 2;
            }
            if (this.state_ == 0)
            {
                this.frame_ = (this.frame_ + frameStep) % 0x7fffffff;
            }
            else if (this.state_ == 3)
            {
                this.frame_++;
            }
            else if (this.state_ == 4)
            {
                this.frame_++;
            }
            else if (this.state_ == 2)
            {
                this.frame_++;
                // A resident waiting in state 2 while the player touches and enemies remain
                // charges: gauge +1 (only with an empty queue and no attack button), plus 1 MP if
                // henshin or 1 henshin point otherwise.
                if ((((this.type_ == 0) && (apdat_.frmStage_.state_ == 0)) && ((apdat_.frmStage_.touchCnt_ > 0) && (apdat_.stageMap_.GetAliveEnemyList().Size() > 0))) && !BitUtil.Check(this.flag_, FLAG_ROBOT))
                {
                    if ((this.script_.Size() == 0) && !apdat_.stageMap_.pressKougekiButton_)
                    {
                        this.powerGauge_ = AppData.ClampMax(this.powerGauge_ + 1, this.GetSpeedPowerFrameLimit());
                    }
                    if (this.IsHenshin())
                    {
                        int mpAdd = 1;
                        // kichiEquipData_ entries 0x16 (MP) and 0x15 (henshin points) add an extra
                        // point on a share of ticks by effect value: 1 when save counter 0x23 is
                        // divisible by 4, 2 by 3, 3 by 2, and 4 always.
                        if (apdat_.kichiEquipData_[0x16].effFrame_ > 0)
                        {
                            int koukaValue = apdat_.kichiEquipData_[0x16].GetKoukaValue();
                            if ((koukaValue == 1) && ((apdat_.save_.ints[0x23] % 4) == 0))
                            {
                                mpAdd++;
                            }
                            if ((koukaValue == 2) && ((apdat_.save_.ints[0x23] % 3) == 0))
                            {
                                mpAdd++;
                            }
                            if ((koukaValue == 3) && ((apdat_.save_.ints[0x23] % 2) == 0))
                            {
                                mpAdd++;
                            }
                            if (koukaValue == 4)
                            {
                                mpAdd++;
                            }
                        }
                        this.AddMp(mpAdd);
                    }
                    else
                    {
                        int henshinAdd = 1;
                        if (apdat_.kichiEquipData_[0x15].effFrame_ > 0)
                        {
                            int koukaValue = apdat_.kichiEquipData_[0x15].GetKoukaValue();
                            if ((koukaValue == 1) && ((apdat_.save_.ints[0x23] % 4) == 0))
                            {
                                henshinAdd++;
                            }
                            if ((koukaValue == 2) && ((apdat_.save_.ints[0x23] % 3) == 0))
                            {
                                henshinAdd++;
                            }
                            if ((koukaValue == 3) && ((apdat_.save_.ints[0x23] % 2) == 0))
                            {
                                henshinAdd++;
                            }
                            if (koukaValue == 4)
                            {
                                henshinAdd++;
                            }
                        }
                        this.AddHenshinPoint(henshinAdd);
                    }
                }
                // With an empty queue, residents outside kyodaika close a quarter of the gap to
                // their slot each call and snap within 1 px: 40 px away becomes 30, then 22.5.
                if (!apdat_.stageMap_.kyodaika_ && (this.type_ == 0) && !BitUtil.Check(this.flag_, FLAG_ROBOT) && (this.script_.Size() == 0))
                {
                    float[] residentPos = StageMap.GetResidentPos(apdat_.battleResidents_.IndexOf(this), apdat_.battleResidents_.Size());
                    if (this.x_ != residentPos[0])
                    {
                        this.x_ += (residentPos[0] - this.x_) / 4f;
                    }
                    if (this.y_ != residentPos[1])
                    {
                        this.y_ += (residentPos[1] - this.y_) / 4f;
                    }
                    if (JMath.Abs(this.x_ - residentPos[0]) <= 1f)
                    {
                        this.x_ = residentPos[0];
                    }
                    if (JMath.Abs(this.y_ - residentPos[1]) <= 1f)
                    {
                        this.y_ = residentPos[1];
                    }
                }
            }
            else if (this.state_ == 10)
            {
                this.frame_++;
            }
            else if (this.state_ == 5)
            {
                this.frame_++;
            }
            else if (this.state_ == 7)
            {
                this.frame_++;
            }
            else if (this.state_ == 14)
            {
                this.frame_++;
            }
            else if (this.state_ == 15)
            {
                this.frame_++;
            }
            else if (this.state_ == 0x11)
            {
                this.frame_++;
            }
            else if (this.state_ == 0x12)
            {
                this.frame_++;
            }
            else if (this.state_ == 20)
            {
                this.frame_++;
            }
            else if (this.state_ == 0x13)
            {
                this.frame_++;
            }
            else
            {
                // Any state without a branch, such as 1 or 6, keeps frame_ at 0.
                this.frame_ = 0;
            }
            // Fighters not in battleResidents_ charge through SubSecond while waiting in state 2
            // during active play.
            if (!apdat_.battleResidents_.Contains(this) && (apdat_.frmStage_.IsStart() && (this.state_ == 2)))
            {
                int stageState = apdat_.frmStage_.state_;
                if (((stageState == 0) && !apdat_.stageMap_.IsClearMap()) && !apdat_.stageMap_.IsStageLose())
                {
                    this.SubSecond(1);
                }
            }
            // Bar and damage timers tick only while visible; skill effects age only for a living
            // fighter when no skill is being shown.
            if (this.Visible())
            {
                if (this.hpEffFrame_ > 0)
                {
                    this.hpEffFrame_--;
                }
                if (this.hpEffFrame2_ > 0)
                {
                    this.hpEffFrame2_--;
                }
                if (this.mpEffFrame_ > 0)
                {
                    this.mpEffFrame_--;
                }
                if (this.henshinEffFrame_ > 0)
                {
                    this.henshinEffFrame_--;
                }
                if (this.specialDamageFrame_ > 0)
                {
                    this.specialDamageFrame_--;
                }
                if ((this.GetHp() > 0) && (apdat_.frmStage_.IsStart() && !apdat_.stageMap_.IsSkill()))
                {
                    this.UpdateSkillKouka();
                }
            }
            // Facing follows horizontal movement, left when vx_ is negative; vertical-only
            // movement keeps the facing.
            if ((this.vx_ != 0f) || (this.vy_ != 0f))
            {
                if (this.vx_ > 0f)
                {
                    this.dir_ = 1;
                }
                if (this.vx_ < 0f)
                {
                    this.dir_ = 2;
                }
            }
            this.x_ += this.vx_;
            this.y_ += this.vy_;
            // Residents hop during the first steps of a flinch, with z_ easing down from 12, and
            // other airborne fighters fall back to 0; states 4 and 5 manage z_ in Control.
            if ((this.state_ != 4) && (this.state_ != 5))
            {
                if ((this.damageFrame_ > 0) && (this.type_ == 0))
                {
                    int val = 10 - this.damageFrame_;
                    if (val < 4)
                    {
                        this.z_ = Graph.Easing(12, 0, 3, val, 0);
                    }
                }
                else if (this.z_ > 0f)
                {
                    this.z_ = Graph.Easing(this.z_, 0f, 10f, (float) this.frame_, 80f);
                }
            }
            // Velocity is single-use; Move must set it again for the next step.
            this.vx_ = 0f;
            this.vy_ = 0f;
            if (this.damageFrame_ > 0)
            {
                this.damageFrame_--;
            }
            this.UpdateParameter();
            if (this.effects_ != null)
            {
                int effectFrame = 0x7fffffff;
                apdat_.UpdateEffect(effectFrame, (Vector) this.effects_);
            }
        }

        public void UpdateParameter()
        {
            // Ticks the fukidashi timer, then walks params backward so removal happens in place.
            // Each param waits out its wait count, then applies once: type 0 heals hp, 4 gives MP
            // if henshin or henshin points otherwise, 1 removes type-4 effects, 2 type-2 effects,
            // 3 both.
            if (this.fukidashiNo_ != -1)
            {
                if (this.fukidashiWait_ > 0)
                {
                    this.fukidashiWait_--;
                }
                else if (++this.fukidashiTime_ >= this.fukidashiTimeMax_)
                {
                    this.fukidashiNo_ = -1;
                }
            }
            for (int i = this.params_.Size() - 1; i >= 0; i--)
            {
                int[] param = this.params_.ElementAt(i);
                if (param[2] > 0)
                {
                    param[2]--;
                }
                else
                {
                    param[1]++;
                    if (param[0] == 0)
                    {
                        this.AddHp(param[3]);
                        this.params_.RemoveElementAt(i);
                    }
                    if (param[0] == 4)
                    {
                        if (this.IsHenshin())
                        {
                            this.AddMp(param[3]);
                        }
                        else
                        {
                            this.AddHenshinPoint(param[3]);
                        }
                        this.params_.RemoveElementAt(i);
                    }
                    if (param[0] == 1)
                    {
                        for (int j = this.skillKouka_.Size() - 1; j >= 0; j--)
                        {
                            int[] kouka = this.skillKouka_.ElementAt(j);
                            SkillData skillData = apdat_.skillData_[kouka[3]];
                            if (skillData.CheckTypeFlag(4L))
                            {
                                this.skillKouka_.RemoveElementAt(j);
                            }
                        }
                        this.params_.RemoveElementAt(i);
                    }
                    if (param[0] == 2)
                    {
                        for (int k = this.skillKouka_.Size() - 1; k >= 0; k--)
                        {
                            int[] kouka = this.skillKouka_.ElementAt(k);
                            SkillData skillData = apdat_.skillData_[kouka[3]];
                            if (skillData.CheckTypeFlag(2L))
                            {
                                this.skillKouka_.RemoveElementAt(k);
                            }
                        }
                        this.params_.RemoveElementAt(i);
                    }
                    if (param[0] == 3)
                    {
                        for (int m = this.skillKouka_.Size() - 1; m >= 0; m--)
                        {
                            int[] kouka = this.skillKouka_.ElementAt(m);
                            SkillData skillData = apdat_.skillData_[kouka[3]];
                            if (skillData.CheckTypeFlag(4L))
                            {
                                this.skillKouka_.RemoveElementAt(m);
                            }
                            else if (skillData.CheckTypeFlag(2L))
                            {
                                this.skillKouka_.RemoveElementAt(m);
                            }
                        }
                        this.params_.RemoveElementAt(i);
                    }
                }
            }
        }

        public void UpdateSkillKouka()
        {
            // Effects only age in states 0, 2 and 3, so they pause during knockback, death and
            // skill states.
            if (((this.state_ == 2) || (this.state_ == 0)) || (this.state_ == 3))
            {
                for (int i = this.skillKouka_.Size() - 1; i >= 0; i--)
                {
                    int[] kouka = this.skillKouka_.ElementAt(i);
                    SkillData skillData = apdat_.skillData_[kouka[3]];
                    // Type-4 effects deal a tick whenever remaining frames is a multiple of 60: 10
                    // percent of the source's ninki, capped at 5 percent of max hp, or a random 1
                    // to 3 if that comes to 0. Ninki 300 against max hp 400 gives 30, capped at
                    // 20. The hit is queued in delayScript_ behind a 10-frame wait so it runs
                    // alongside script_.
                    if (((kouka[2] % 60) == 0) && skillData.CheckTypeFlag(4L))
                    {
                        StageHuman source = apdat_.battleHumans_.ElementAt(kouka[0]);
                        apdat_.AddEffectStageObjAnimation((Vector) this.effects_, 0x60, (int) this.x_, (int) this.y_, 200, 10);
                        int dokuDamage = (source.GetNinki() * 10) / 100;
                        if (dokuDamage > ((this.GetHpMax() * 5) / 100))
                        {
                            dokuDamage = (this.GetHpMax() * 5) / 100;
                        }
                        if (dokuDamage == 0)
                        {
                            dokuDamage = 1 + AppData.Random(3);
                        }
                        this.AddCommandWait(this.delayScript_, 10);
                        this.AddCommandDamageDoku(this.delayScript_, kouka[0], dokuDamage);
                    }
                    // Effects expire when their remaining frames reach 0; the 0x7fffffff duration
                    // used by InitSkill outlasts any battle.
                    kouka[2]--;
                    if (kouka[2] <= 0)
                    {
                        this.skillKouka_.RemoveElementAt(i);
                    }
                }
            }
        }

        public bool Visible()
        {
            // Hidden state 1 and death state 6 are invisible; everything else, including pre-death
            // and escape, is drawn.
            return ((this.state_ != 1) && (this.state_ != 6));
        }

        public void ChangeState(int state)
        {
            this.ChangeState(state, 0);
        }

        public void ChangeState(int state, int frame)
        {
            this.ChangeState(state, frame, false);
        }

        public void ChangeState(int state, int frame, bool force)
        {
            // Re-entering the same state is ignored unless force, so frame_ is not restarted.
            // Leaving state 15 clears the stage's back and front sequence overrides; entering 4 or
            // 5 saves z_ into oldZ_ for the arc; entering 14 plays sound 24.
            if (!force && (this.state_ == state))
            {
                return;
            }
            if ((this.state_ == 15) && (apdat_.stageMap_ != null))
            {
                apdat_.stageMap_.backSeb_ = -1;
                apdat_.stageMap_.backFrame_ = -1;
                apdat_.stageMap_.backFrameEnd_ = -1;
                apdat_.stageMap_.frontSeb_ = -1;
            }
            this.frame_ = frame;
            this.state_ = state;
            if ((this.state_ == 4) || (this.state_ == 5))
            {
                this.oldZ_ = this.z_;
            }
            if (this.state_ == 14)
            {
                apdat_.PlaySe(24);
            }
        }

        public void ClearScript()
        {
            this.script_.RemoveAllElements();
            // An active insertion index moves to 0 so commands added afterwards in the same step
            // start at the head.
            if (this.insertScriptIndex_ != -1)
            {
                this.insertScriptIndex_ = 0;
            }
        }

        public void ClearDelayScript()
        {
            // Same as ClearScript for the delay queue's insertion index.
            this.delayScript_.RemoveAllElements();
            if (this.insertDelayScriptIndex_ != -1)
            {
                this.insertDelayScriptIndex_ = 0;
            }
        }

        public StageHuman GetAttackRandomResident()
        {
            // Chooses an enemy's target among living residents, or null if none. Residents with a
            // 0x20 effect are picked first, randomly among them; otherwise, with enemyAIRatio_
            // percent, stage AI 1 prefers a GOOD-affinity resident then a neutral one scanning
            // from a random start, 2 takes the lowest hp (earliest on ties), and 3 repeats the
            // last target if it still lives. Everything else falls back to a random resident.
            Vector<StageHuman> residents = apdat_.stageMap_.GetAliveResidentList();
            if (residents.Size() == 0)
            {
                return null;
            }
            Vector<StageHuman> provokers = new Vector<StageHuman>();
            for (int i = 0; i < residents.Size(); i++)
            {
                StageHuman resident = residents.ElementAt(i);
                int provoke = resident.GetSkillKoukaValue(0x20L);
                if (provoke > 0)
                {
                    provokers.AddElement(resident);
                }
            }
            if (provokers.Size() > 0)
            {
                return provokers.ElementAt(AppData.Random(provokers.Size()));
            }
            if (AppData.Random(100) < apdat_.currentStage_.enemyAIRatio_)
            {
                if (apdat_.currentStage_.enemyAI_ == 1)
                {
                    int start = AppData.Random(residents.Size());
                    for (int j = 0; j < residents.Size(); j++)
                    {
                        int index = ((j + start) + residents.Size()) % residents.Size();
                        StageHuman resident = residents.ElementAt(index);
                        int affinity = this.GetElementAffinity(this.GetElement(), resident.GetElement());
                        if (affinity == 0)
                        {
                            return resident;
                        }
                    }
                    for (int k = 0; k < residents.Size(); k++)
                    {
                        int index = ((k + start) + residents.Size()) % residents.Size();
                        StageHuman resident = residents.ElementAt(index);
                        int affinity = this.GetElementAffinity(this.GetElement(), resident.GetElement());
                        if (affinity == 2)
                        {
                            return resident;
                        }
                    }
                }
                else if (apdat_.currentStage_.enemyAI_ == 2)
                {
                    StageHuman weakest = null;
                    for (int m = 0; m < residents.Size(); m++)
                    {
                        StageHuman resident = residents.ElementAt(m);
                        if (weakest == null)
                        {
                            weakest = resident;
                        }
                        else if (resident.GetHp() < weakest.GetHp())
                        {
                            weakest = resident;
                        }
                    }
                    if (weakest != null)
                    {
                        return weakest;
                    }
                }
                else if ((apdat_.currentStage_.enemyAI_ == 3) && residents.Contains(apdat_.stageMap_.lastTargetResident_))
                {
                    return apdat_.stageMap_.lastTargetResident_;
                }
            }
            int randomIndex = AppData.Random(residents.Size());
            return residents.ElementAt(randomIndex);
        }
    }
}
