/*
 * Text label that redraws a value read from its source every frame, using the subclass's
 * formatting. It stops refreshing while suspended or while no source is set.
 */
using TMPro;
using UnityEngine;

public abstract class ValueIndicater<T> : MonoBehaviourEx, IValueNotifier<T> where T : Object
{
    public TextMeshProUGUI Value;
    T source_;
    bool enabled_ { get; set; } = true;

    protected abstract string getValue(T source);

    void Update()
    {
        if (source_ == null || !enabled_) return;
        
        Value.text = getValue(source_);
    }

    public void SetSource(T source, bool sync = true)
    {
        source_ = source;
        enabled_ = sync;
    }

    public void Resume()
    {
        enabled_ = true;
    }

    public void Suspend()
    {
        enabled_ = false;
    }
}
