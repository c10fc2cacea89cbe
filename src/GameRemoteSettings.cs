/*
 * Subclasses GameRemoteSettingsBase without adding any member.
 */
using LorvaTor;

public class GameRemoteSettings : GameRemoteSettingsBase
{}
