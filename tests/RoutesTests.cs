/*
 * Renders the router at /not-found and at an unknown address, and expects the Not Found heading as
 * a direct child of the layout's main element.
 */
using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using SeltaZo;

namespace SeltaZo.Tests;

public class RoutesTests : BunitContext
{
    [Theory]
    [InlineData("/not-found")]
    [InlineData("/no-such-page")]
    public void NotFoundPageShowsItsHeadingInsideTheLayout(string address)
    {
        Services.GetRequiredService<NavigationManager>().NavigateTo(address);

        var cut = Render<Routes>();

        Assert.Equal("Not Found", cut.Find("main > h3").TextContent);
    }
}
