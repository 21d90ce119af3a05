namespace MiviVel
{
    /// <summary>기본값 보관용 (현재 읽는 곳 없음).</summary>
    public class DefaultValue
    {
    }
}
