namespace SeltaZo.Services;

/// <summary>Artwork look-ups that Home injects; Home calls no member of it yet.</summary>
public class SteamGridDbClient
{
}
