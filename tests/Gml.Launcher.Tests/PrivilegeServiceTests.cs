/*
 * Tests PrivilegeService with an HttpClient whose stub handler records each request URI and
 * returns a fixed status and JSON body, so nothing goes over the network. The tests check that a
 * privilege is preferred to a role, that the user name is escaped in the path, and that blank,
 * failed or malformed answers give null.
 */
using System.Net;
using System.Net.Http;
using System.Text;
using Gml.Launcher.Core.Services;

namespace Gml.Launcher.Tests;

public class PrivilegeServiceTests
{
    /// <summary>
    /// Every request gets the same status and body. Requests lets tests assert how many calls were
    /// made and to which address.
    /// </summary>
    private sealed class Handler(HttpStatusCode status, string body) : HttpMessageHandler
    {
        public List<Uri> Requests { get; } = [];

        protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            Requests.Add(request.RequestUri!);
            return Task.FromResult(new HttpResponseMessage(status) { Content = new StringContent(body, Encoding.UTF8, "application/json") });
        }
    }

    [Fact]
    public async Task Privilege_WinsOverRole_AndNameIsSentEscaped()
    {
        var handler = new Handler(HttpStatusCode.OK, """{"privilege":{"name":"VIP","color":"#FFD700"},"role":{"name":"Player"}}""");

        var info = await new PrivilegeService(new HttpClient(handler)).GetPrivilegeAsync("a b");

        Assert.Equal("VIP", info?.Name);
        Assert.Equal("#FFD700", info?.Color);
        // "a b" appears as a%20b at the end of the path. Assert.Single also proves exactly one
        // request was sent.
        Assert.EndsWith("/api/privileges/a%20b", Assert.Single(handler.Requests).AbsoluteUri);
    }

    /// <summary>
    /// In the first case a role is present but the privilege name is blank, and the result is still
    /// null rather than the role.
    /// </summary>
    [Theory]
    [InlineData(HttpStatusCode.OK, """{"privilege":{"name":" "},"role":{"name":"Player"}}""")]
    [InlineData(HttpStatusCode.NotFound, """{"role":{"name":"Player"}}""")]
    [InlineData(HttpStatusCode.OK, "{not json")]
    public async Task BlankPrivilegeName_FailedStatus_OrMalformedJson_GiveNull(HttpStatusCode status, string body)
    {
        var info = await new PrivilegeService(new HttpClient(new Handler(status, body))).GetPrivilegeAsync("steve");

        Assert.Null(info);
    }

    [Fact]
    public async Task BlankUserName_GivesNullWithoutRequest()
    {
        var handler = new Handler(HttpStatusCode.OK, """{"role":{"name":"Player"}}""");

        // A whitespace-only name returns null before any HTTP call, so Requests stays empty.
        Assert.Null(await new PrivilegeService(new HttpClient(handler)).GetPrivilegeAsync(" "));
        Assert.Empty(handler.Requests);
    }
}
