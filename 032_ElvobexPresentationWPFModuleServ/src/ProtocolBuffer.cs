/*
 * Keeps the most recent protocol messages in a fixed ring of string slots, overwriting the oldest
 * once it wraps. Append is serialized by a lock, and ToString joins the stored messages with line
 * breaks, starting at the slot after the newest.
 */
using Elvobex.Presentation.WPF.Infrastructure;
using System.Text;

namespace Elvobex.Presentation.WPF.Module.Services
{
  public class ProtocolBuffer : IProtocolBuffer
  {
    #region Fields (4)
    const int Capacity = 100;
    string[] _buffer = new string[Capacity];
    int _index;
    StringBuilder _sb = new StringBuilder(50000);
    readonly object _sync = new object();
    #endregion
    #region Methods (5)
    // Public Methods (5) 

    public void Append(string message)
    {
      lock (_sync)
      {
        // The wrap happens once _index reaches Capacity - 1, so writes cycle through slots 0 to
        // 98.
        if (_index + 1 >= Capacity)
          _index = 0;
        _buffer[_index++] = message;
      }
    }

    public void AppendFormat(string message, params object[] p)
    {
      Append(string.Format(message, p));
    }

    public void AppendLine(string message)
    {
      Append(message);
    }

    public override string ToString()
    {
      _sb.Clear();
      // Starting at the next slot to be written walks the ring from oldest to newest, wrapping to
      // 0 at Capacity; slots still null are skipped.
      var i = _index;
      for (var j = 0; j < Capacity; j++)
      {
        string value = _buffer[i++];
        if(value != null)
        _sb.AppendLine(value);
        if (i == Capacity)
          i = 0;
      }
      return _sb.ToString();
    }

    public void Clear()
    {
      this._buffer = new string[Capacity];
      this._index = 0;
    }
    #endregion
  }
}
