/*
 * Renders a static not-found message at /not-found inside MainLayout, building the render tree by
 * hand with fixed sequence numbers 0 and 1.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using SeltaZo.Components.Layout;

namespace SeltaZo.Components.Pages;

[Route("/not-found")]
[Layout(typeof(MainLayout))]
public class NotFound : ComponentBase
{
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.AddMarkupContent(0, "<h3>Not Found</h3>\r\n");
        builder.AddMarkupContent(1, "<p>Sorry, the content you are looking for does not exist.</p>");
    }
}
