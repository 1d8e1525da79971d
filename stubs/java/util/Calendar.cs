// java.util date and time of the framework on real time: JDate (epoch milliseconds), JTimeZone (TimeZoneInfo), JCalendar (lenient fields).
using System;

namespace java.util
{
	public class JDate
	{
		long time_;
		public JDate() { time_ = java.lang.JSystem.CurrentTimeMillis(); }
		public JDate(long time) { time_ = time; }
		public void SetTime(long time) { time_ = time; }
		public long GetTime() { return time_; }
	}

	public class JTimeZone
	{
		internal readonly TimeZoneInfo zone_;
		JTimeZone(TimeZoneInfo zone) { zone_ = zone; }
		public static JTimeZone GetDefault() { return new JTimeZone(TimeZoneInfo.Local); }
		public string GetID() { return zone_.Id; }
	}

	public class JCalendar
	{
		public const int YEAR = 1;
		public const int MONTH = 2;
		public const int DATE = 5;
		public const int DAY_OF_MONTH = 5;
		public const int DAY_OF_WEEK = 7;
		public const int HOUR_OF_DAY = 11;
		public const int MINUTE = 12;
		public const int SECOND = 13;
		public const int MILLISECOND = 14;

		long time_;
		TimeZoneInfo zone_ = TimeZoneInfo.Local;

		public static JCalendar GetInstance() { return new JCalendar { time_ = java.lang.JSystem.CurrentTimeMillis() }; }
		public void SetTimeZone(JTimeZone zone) { zone_ = zone.zone_; }
		public void SetTime(JDate date) { time_ = date.GetTime(); }
		public long GetTimeInMillis() { return time_; }
		public JDate GetTime() { return new JDate(time_); }

		DateTime Local() { return TimeZoneInfo.ConvertTimeFromUtc(DateTime.UnixEpoch.AddMilliseconds(time_), zone_); }
		void FromLocal(DateTime local)
		{
			DateTime utc = TimeZoneInfo.ConvertTimeToUtc(DateTime.SpecifyKind(local, DateTimeKind.Unspecified), zone_);
			time_ = (long)(utc - DateTime.UnixEpoch).TotalMilliseconds;
		}

		public int Get(int field)
		{
			DateTime t = Local();
			switch (field)
			{
				case YEAR: return t.Year;
				case MONTH: return t.Month - 1;
				case DATE: return t.Day;
				case DAY_OF_WEEK: return (int)t.DayOfWeek + 1;
				case HOUR_OF_DAY: return t.Hour;
				case MINUTE: return t.Minute;
				case SECOND: return t.Second;
				case MILLISECOND: return t.Millisecond;
			}
			throw new ArgumentException("field " + field);
		}

		// Lenient like Java: out-of-range values roll over into the next unit.
		public void Set(int year, int month, int date)
		{
			DateTime t = Local();
			Set(year, month, date, t.Hour, t.Minute, t.Second);
		}
		public void Set(int year, int month, int date, int hour, int minute, int second)
		{
			int ms = Local().Millisecond;
			DateTime t = new DateTime(1, 1, 1).AddYears(year - 1).AddMonths(month).AddDays(date - 1)
				.AddHours(hour).AddMinutes(minute).AddSeconds(second).AddMilliseconds(ms);
			FromLocal(t);
		}

		public void Add(int field, int amount)
		{
			DateTime t = Local();
			switch (field)
			{
				case YEAR: t = t.AddYears(amount); break;
				case MONTH: t = t.AddMonths(amount); break;
				case DATE: case DAY_OF_WEEK: t = t.AddDays(amount); break;
				case HOUR_OF_DAY: t = t.AddHours(amount); break;
				case MINUTE: t = t.AddMinutes(amount); break;
				case SECOND: t = t.AddSeconds(amount); break;
				case MILLISECOND: t = t.AddMilliseconds(amount); break;
				default: throw new ArgumentException("field " + field);
			}
			FromLocal(t);
		}
	}

	public class JRandom
	{
		internal readonly Random random_;
		JRandom(Random r) { random_ = r; }
		public static JRandom Create() { return new JRandom(new Random()); }
	}

	public static class JTool
	{
		// Makes a jagged array of type T (e.g. int[][]) with the given sizes; missing sizes leave inner arrays null.
		public static T MakeArray<T>(params int[] dims) { return (T)(object)Make(typeof(T), dims, 0); }

		static Array Make(Type type, int[] dims, int level)
		{
			Type elem = type.GetElementType();
			Array a = Array.CreateInstance(elem, dims[level]);
			if (level + 1 < dims.Length && elem.IsArray)
				for (int i = 0; i < a.Length; i++) a.SetValue(Make(elem, dims, level + 1), i);
			return a;
		}
	}
}

namespace java.util.concurrent
{
	// The namespace the game imports; it uses nothing from it.
	internal static class ConcurrentNamespace { }
}

namespace java.nio
{
	internal static class NioNamespace { }
}

namespace java.text
{
	internal static class TextNamespace { }
}
