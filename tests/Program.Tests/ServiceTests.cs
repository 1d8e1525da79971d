using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using kairo;
using kairo.unity.io;
using kairo.unity.system;
using Server;
using system.billing;
using system.billing.ui;
using Xunit;

namespace Program.Tests
{
	// the stand-ins for the store and the game's server, as the game calls them
	[Collection("Game")]
	public class ServiceTests
	{
		[Fact]
		public void Store_AnswersUnpaid_UntilTheTestHookSetsAPurchase()
		{
			MyBilling billing = MyBilling.GetInstance();
			billing.Init();
			try
			{
				BillingItem item = billing.GetItem(MyBilling.ITEM_SUBSCRIPTION);
				int logged = billing.GetPurchaseLog().Size();
				billing.LaunchPurchaseFlow(item);
				billing.UpdateBillingItems(true);
				Assert.Equal(BillingItem.STATE_SALE, item.GetState());
				Assert.False(billing.CheckNextConsume());
				Assert.False(BillingManager.TestSetPurchased("no_such_product"));
				Assert.True(BillingManager.TestSetPurchased(item.GetProductId()));
				Assert.Equal(BillingItem.STATE_PURCHASED, item.GetState());
				Assert.True(billing.CheckNextConsume());
				Assert.DoesNotContain(item, billing.GetSales());
				Assert.Equal(logged + 1, billing.GetPurchaseLog().Size());
			}
			finally { billing.Init(); }
		}

		[Fact]
		public void Server_KeepsScoresItWasSent_AndConnectionsFailWhenStopped()
		{
			string savedUrl = HostSettings.ServerUrl;
			string savedDir = HostSettings.ServerDir;
			HostSettings.ServerDir = Path.Combine(Path.GetTempPath(), "heropolis-server-" + System.Guid.NewGuid().ToString("N"));
			bool wasRunning = GameServer.IsRunning;
			GameServer.Stop();
			var probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			HostSettings.ServerUrl = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
			probe.Stop();
			try
			{
				GameServer.Start();
				string Get(string q) { return Encoding.UTF8.GetString(Http.Connect(HostSettings.ServerUrl + q, null, true)); }
				string uid = Get("start.php?ver=1").Split('\n')[0];
				string friend = Get("friend_regist.php?_uid=" + uid + "&data=Hero|1");
				Assert.Equal("1", Get("set_high_score.php?_uid=" + uid + "&type=3&score=1234"));
				Assert.Equal(friend + "|Hero|1|1|1234", Get("get_high_score.php?type=3&offset=0&limit=10"));
				// kept in the state folder: on another folder the server knows nobody, back on this one the score is there
				string dir = HostSettings.ServerDir;
				HostSettings.ServerDir = dir + "-other";
				Assert.Equal("", Get("get_high_score.php?type=3&offset=0&limit=10"));
				HostSettings.ServerDir = dir;
				Assert.Equal(friend + "|Hero|1|1|1234", Get("get_high_score.php?type=3&offset=0&limit=10"));
				Assert.ThrowsAny<IOException>(() => Get("no_such.php"));
				Assert.Equal(404, Http.PopErrorCode());
				GameServer.Stop();
				Assert.ThrowsAny<IOException>(() => BririlinBase.Connect("start.php"));
			}
			finally
			{
				GameServer.Stop();
				HostSettings.ServerUrl = savedUrl;
				HostSettings.ServerDir = savedDir;
				if (wasRunning) GameServer.Start();
			}
		}
	}
}
