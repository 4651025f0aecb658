/*
 * Binds the inspector-assigned FigureViewModel by its interfaces and the runtime-set FigureBase as
 * IFigureBase in this Zenject container.
 */
using System;
using UnityEngine;
using Zenject;

public class CharacterInstaller : MonoInstaller
{
    public FigureViewModel FigureViewModel;

    [NonSerialized]
    public FigureBase FigureBase;
    
    public override void InstallBindings()
    {
        Container.BindInterfacesTo<FigureViewModel>().FromInstance(FigureViewModel);
        
        Container.Bind<IFigureBase>()
            .FromInstance(FigureBase);

    }
}
