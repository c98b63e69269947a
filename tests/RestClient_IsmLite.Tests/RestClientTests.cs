using System.Text.RegularExpressions;
using Xunit;
namespace RestClient_IsmLite.Tests
{
	public class RestClientTests
	{
		[Fact]
		public void GenerateUserIDIsTheSameOnEveryCall()
		{
			string id = new RestClient().GenerateUserID();
			Assert.Matches(new Regex("^[0-9A-F]{4}(-[0-9A-F]{4}){7}$"), id);
			Assert.Equal(id, new RestClient().GenerateUserID());
		}
	}
}
