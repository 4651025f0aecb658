/*
 * Registers one shared TdAddressableAssets instance with the Zenject container for injection.
 */
using Zenject;

public class ProjectInstaller : MonoInstaller
{
    public override void InstallBindings()
    {
        Container.Bind<TdAddressableAssets>().AsSingle();
    }
}
