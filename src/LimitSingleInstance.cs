/*
 * Takes the single slot of a named system semaphore without waiting, so callers can ask whether
 * another holder already has it; Dispose returns the slot only if this object took it.
 */
using System;
using System.Threading;

namespace MibeLor.Windows.Logic.Common.Threading
{
  public sealed class LimitSingleInstance : IDisposable
  {
    private readonly Semaphore _semaphore;
    private bool _locked;

    public LimitSingleInstance(string instanceId)
    {
      if ( string.IsNullOrWhiteSpace( instanceId ) )
        throw new ArgumentException( "Instance ID can't be null or empty", "instanceId" );

      // If the semaphore can't be opened, _locked stays false, so another instance is reported.
      try
      {
        _semaphore = new Semaphore( 1, 1, instanceId );
        // A zero timeout returns at once, and gives true only if the one slot was free.
        _locked = _semaphore.WaitOne( TimeSpan.Zero );
      }
      catch ( WaitHandleCannotBeOpenedException )
      { }
    }

    ~LimitSingleInstance()
    {
      Dispose( false );
    }

    public void Dispose()
    {
      Dispose( true );
      GC.SuppressFinalize( this );
    }

    public bool IsAnotherInstanceRunning()
    {
      return !_locked;
    }

    private void Dispose( bool disposing )
    {
      if (!disposing)
        return;

      if ( _semaphore == null )
        return;

      if ( _locked )
      {
        _semaphore.Release();
        _locked = false;
      }

      _semaphore.Dispose();
    }
  }
}
