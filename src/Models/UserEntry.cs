namespace SeltaZo.Models;

/// <summary>A user account of the launcher; Home holds these, and no member is read yet.</summary>
public class UserEntry
{
}
