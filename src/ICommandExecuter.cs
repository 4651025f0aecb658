using Google.ProtocolBuffers;

/// <summary>
/// コマンドを受け取って実行する
/// </summary>
public interface ICommandExecuter
{
    void Execute(Message message);
}
