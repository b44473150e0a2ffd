using be.cyladex.dalitable.dalitable;
using be.cyladex.dalitable.exceptions;
using Xunit;

namespace Tests
{
	// FormOutputDef's OK path validates the DALI table of the output interface first and stays
	// open (with a warning) when DaliTable.Validate refuses it.
	public class DaliTableTests
	{
		[Fact]
		public void ValidateRefusesADimmerLeftWithoutBallast()
		{
			var table = new DaliTable(0, 2);
			table.Validate();

			table.RemoveBallastFromDimmer(1, 1);

			Assert.Throws<DimmerWithoutBallastException>(() => table.Validate());
		}
	}
}
