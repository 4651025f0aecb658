/// <summary>
/// A generic contract with SetSource, whose sync flag defaults to true, plus Suspend and Resume.
/// </summary>
public interface IValueNotifier<T>
{
    void SetSource(T source, bool sync = true);
    void Resume();
    void Suspend();
}
