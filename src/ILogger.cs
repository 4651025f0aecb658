/// <summary>
/// ログ出力先
/// </summary>
public interface ILogger
{
    void Puts(string value);
    void Clear();
    void Toggle();
}
