/*
 * Subclasses iAPManagerBase without adding any member.
 */
using LorvaTor;

public class iAPManager : iAPManagerBase
{}
