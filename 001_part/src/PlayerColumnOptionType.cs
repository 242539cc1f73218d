public enum PlayerColumnOptionType
{
}
