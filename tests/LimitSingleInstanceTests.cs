/*
 * Checks through xUnit that LimitSingleInstance lets only the first live object per id claim it,
 * keeps that claim until the holder is disposed, and rejects blank ids. Each test uses its own id,
 * so claims cannot leak between tests.
 */
using System;
using System.Threading;
using MibeLor.Windows.Logic.Common.Threading;
using Xunit;

public class LimitSingleInstanceTests
{
  [Fact]
  public void SecondInstanceOfAnIdIsRefused()
  {
    using ( var first = new LimitSingleInstance( "claim" ) )
    using ( var second = new LimitSingleInstance( "claim" ) )
    using ( var other = new LimitSingleInstance( "claim-other" ) )
    {
      Assert.False( first.IsAnotherInstanceRunning() );
      Assert.True( second.IsAnotherInstanceRunning() );
      Assert.False( other.IsAnotherInstanceRunning() );
    }
  }

  [Fact]
  public void OnlyDisposingTheHolderFreesTheId()
  {
    var holder = new LimitSingleInstance( "free" );
    // A refused instance is created and disposed here so the test shows that disposing it leaves
    // the holder's claim in place.
    new LimitSingleInstance( "free" ).Dispose();
    using ( var refused = new LimitSingleInstance( "free" ) )
    {
      Assert.True( refused.IsAnotherInstanceRunning() );
      holder.Dispose();
      using ( var next = new LimitSingleInstance( "free" ) )
        Assert.False( next.IsAnotherInstanceRunning() );
    }
  }

  [Theory]
  [InlineData( null )]
  [InlineData( "" )]
  [InlineData( " " )]
  public void BlankIdThrows( string id )
  {
    Assert.Equal( "instanceId", Assert.Throws<ArgumentException>( () => new LimitSingleInstance( id ) ).ParamName );
  }

  [Fact]
  public void IdTakenByAnotherKindReportsAnotherInstance()
  {
    // A named mutex of the same name, held open for the whole block, must make the id count as
    // taken.
    using ( new Mutex( false, "mutex" ) )
    using ( var instance = new LimitSingleInstance( "mutex" ) )
      Assert.True( instance.IsAnotherInstanceRunning() );
  }
}
