using Base;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	/// <summary>
	/// The component library's jobs, through its public calls.
	/// </summary>
	public class LibraryTests
	{
		[Fact]
		public void Job27_SecondsToTimeString()
		{
			Assert.Equal("05", BaseQuick.SecondsToTimeString(5f));
			Assert.Equal("-01:15", BaseQuick.SecondsToTimeString(-75f));
			Assert.Equal("01:02:05", BaseQuick.SecondsToTimeString(3725f));
			Assert.Equal("00:00:00:05.250", BaseQuick.SecondsToTimeString(5.25f, true, true, true, true));
			Assert.Equal("01:00:00:00", BaseQuick.SecondsToTimeString(86400f));
		}
	}
}
