/*
 * Binds the assigned view model's interfaces for a figure's UI, so the field must be set before
 * injection.
 */
using UnityEngine;
using Zenject;


public class FigureUiInstaller : MonoInstaller
{
    public FigureViewModel FigureViewModel;

    public override void InstallBindings()
    {
        Container.BindInterfacesTo<FigureViewModel>().FromInstance(FigureViewModel);
    }
}
