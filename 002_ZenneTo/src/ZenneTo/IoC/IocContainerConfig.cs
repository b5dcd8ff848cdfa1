using Autofac;

namespace ZenneTo.IoC
{
    /// <summary>
    /// Builds the container that joins the panel's services, view models and views.
    /// </summary>
    public static class IocContainerConfig
    {
        /// <summary>
        /// Registers every service and view model once, as a single instance, and every view.
        /// </summary>
        /// <returns>The container.</returns>
        public static IContainer Configure()
        {
            var builder = new ContainerBuilder();
            var assembly = typeof(IocContainerConfig).Assembly;

            builder.RegisterAssemblyTypes(assembly).Where(type => type.Name.EndsWith("Service")).AsImplementedInterfaces().SingleInstance();
            builder.RegisterAssemblyTypes(assembly).Where(type => type.Name.EndsWith("ViewModel")).AsImplementedInterfaces().SingleInstance();
            builder.RegisterAssemblyTypes(assembly).Where(type => type.Name.EndsWith("View")).AsSelf().AsImplementedInterfaces();

            return builder.Build();
        }
    }
}
