/// <summary>
/// Adds nothing and uses the inherited joint-strength behaviour unchanged.
/// </summary>
public class DamnedOgreJointStrengthControl : HeadlessHulkJointStrengthControl
{
}
