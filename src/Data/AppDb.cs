namespace SeltaZo.Data;

/// <summary>The launcher's database that Home injects; Home calls no member of it yet.</summary>
public class AppDb
{
}
