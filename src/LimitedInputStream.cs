using System;
using System.IO;

/// <summary>
/// Read-only view of the next size bytes of proxied, starting from its current position. It has no
/// length and cannot seek; disposing it disposes proxied.
/// </summary>
public class LimitedInputStream : Stream
{
    private readonly Stream proxied;
    private int bytesLeft;

    internal LimitedInputStream(Stream proxied, int size)
    {
        this.proxied = proxied;
        this.bytesLeft = size;
    }

    override public bool CanRead
    {
        get { return true; }
    }

    override public bool CanSeek
    {
        get { return false; }
    }

    override public bool CanWrite
    {
        get { return false; }
    }

    override public void Flush()
    {
    }

    override public long Length
    {
        get { throw new NotSupportedException(); }
    }

    override public long Position
    {
        get { throw new NotSupportedException(); }
        set { throw new NotSupportedException(); }
    }

    override public int Read(byte[] buffer, int offset, int count)
    {
        if (bytesLeft > 0)
        {
            // Never asks for more than remains, so reads stop at the end of the entry even when
            // the underlying stream goes on.
            int readBytes = proxied.Read(buffer, offset, Math.Min(bytesLeft, count));
            bytesLeft -= readBytes;
            return readBytes;
        }
        else
            return 0;
    }

    // The view owns the stream it reads, which its pack opened for it alone.
    override protected void Dispose(bool disposing)
    {
        if (disposing)
            proxied.Dispose();
        base.Dispose(disposing);
    }

    override public long Seek(long offset, SeekOrigin origin)
    {
        throw new NotSupportedException();
    }

    override public void SetLength(long value)
    {
        throw new NotSupportedException();
    }

    override public void Write(byte[] buffer, int offset, int count)
    {
        throw new NotSupportedException();
    }
}
