/*
 * Subclasses AdsMediationManagerBase without adding or overriding any member.
 */
using LorvaTor;

public class AdsMediationManager : AdsMediationManagerBase
{
}
