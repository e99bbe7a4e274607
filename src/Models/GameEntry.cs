namespace SeltaZo.Models;

/// <summary>A game or desktop app in the library; Home holds these, and no member is read yet.</summary>
public class GameEntry
{
}
