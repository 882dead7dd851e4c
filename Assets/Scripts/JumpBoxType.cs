/// <summary>
/// What a JumpBox is; GameControl sets it when it spawns one.
/// </summary>
public enum JumpBoxType {orange, spring, platform, fish, coin, enemy};
