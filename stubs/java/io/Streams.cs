// java.io streams of the framework: byte streams over arrays, as the game reads and writes its saves and resources.
using System;

namespace java.io
{
	public abstract class InputStream : IDisposable
	{
		public abstract int Read();
		public virtual int Read(byte[] b) { return Read(b, 0, b.Length); }
		public virtual int Read(byte[] b, int off, int len)
		{
			if (len == 0) return 0;
			int n = 0;
			for (; n < len; n++)
			{
				int c = Read();
				if (c < 0) break;
				b[off + n] = (byte)c;
			}
			return n == 0 ? -1 : n;
		}
		public virtual long Skip(long n)
		{
			long i = 0;
			while (i < n && Read() >= 0) i++;
			return i;
		}
		public virtual int Available() { return 0; }
		public virtual void Close() { }
		public void Dispose() { Close(); }
	}

	public abstract class OutputStream : IDisposable
	{
		public abstract void Write(int b);
		public virtual void Write(byte[] b) { Write(b, 0, b.Length); }
		public virtual void Write(byte[] b, int off, int len) { for (int i = 0; i < len; i++) Write(b[off + i]); }
		public virtual void Flush() { }
		public virtual void Close() { }
		public void Dispose() { Close(); }
	}

	public class ByteArrayInputStream : InputStream
	{
		protected byte[] buf_;
		protected int pos_;
		protected int count_;

		public ByteArrayInputStream(byte[] buf)
		{
			buf_ = buf ?? new byte[0];
			count_ = buf_.Length;
		}
		public override int Read() { return pos_ < count_ ? buf_[pos_++] : -1; }
		public override int Read(byte[] b, int off, int len)
		{
			if (pos_ >= count_) return len == 0 ? 0 : -1;
			int n = Math.Min(len, count_ - pos_);
			Array.Copy(buf_, pos_, b, off, n);
			pos_ += n;
			return n;
		}
		public override long Skip(long n)
		{
			long k = Math.Max(0, Math.Min(n, count_ - pos_));
			pos_ += (int)k;
			return k;
		}
		public override int Available() { return count_ - pos_; }
	}

	public class ByteArrayOutputStream : OutputStream
	{
		protected byte[] buf_;
		protected int count_;

		public ByteArrayOutputStream() { buf_ = new byte[32]; }
		void Grow(int need)
		{
			if (need <= buf_.Length) return;
			Array.Resize(ref buf_, Math.Max(need, buf_.Length * 2));
		}
		public override void Write(int b)
		{
			Grow(count_ + 1);
			buf_[count_++] = (byte)b;
		}
		public override void Write(byte[] b, int off, int len)
		{
			Grow(count_ + len);
			Array.Copy(b, off, buf_, count_, len);
			count_ += len;
		}
		public byte[] ToByteArray()
		{
			byte[] r = new byte[count_];
			Array.Copy(buf_, r, count_);
			return r;
		}
	}
}
