using System;
using System.Linq;
using System.Reflection;
using be.cyladex.nbtfile.doip;
using be.cyladex.prosoft.forms.IInterfaces;

namespace be.cyladex.prosoft.forms.gui
{
    /// <summary>
    /// Picks the options panel for an output of an output interface among the classes marked [OutputOptions]:
    /// a panel made for the interface's kind first, else the default panel for the output's type.
    /// </summary>
    public static class OutputOptionsFactory
    {
        public static Type GetGetInterfaceScreenType(OutputInterface outputInterface, TTOutput output)
        {
            if (output == null) return null;
            var candidates = typeof(OutputOptionsFactory).Assembly.GetTypes()
                .Select(type => new { type, option = type.GetCustomAttribute<OutputOptionsAttribute>() })
                .Where(x => x.option != null && x.option.OutputType == output.GetType())
                .ToList();
            var forKind = candidates.FirstOrDefault(x => outputInterface != null && x.option.InterfaceKinds.Contains(outputInterface.Kind));
            var byDefault = candidates.FirstOrDefault(x => x.option.IsDefault);
            return (forKind ?? byDefault)?.type;
        }

        public static TTInterfaceScreenPart GetInterfaceScreen(OutputInterface outputInterface, TTOutput output)
        {
            Type type = GetGetInterfaceScreenType(outputInterface, output);
            if (type == null) return null;
            var screen = (TTInterfaceScreenPart)Activator.CreateInstance(type);
            screen.TTinterface = outputInterface;
            screen.DataModel = output;
            return screen;
        }
    }
}
