/// <summary>
/// 合作邀请类型: coopera_kind.invite; 0 means no invitations.
/// </summary>
public enum CooperaInviteType
{
    Official = 1,
    Automatic = -1,
}
