using System;
using EPiServer.ServiceLocation;
using Mediachase.Commerce.Core.Dto;
using Mediachase.Commerce.Core.Managers;
using Mediachase.MetaDataPlus;
using Microsoft.Extensions.Options;

namespace Mediachase.Commerce.Core
{
    /// <summary>
    /// The commerce application the code runs for: its name and id, and application-level switches.
    /// </summary>
    public class AppContext : IApplicationContext
    {
        private static readonly AppContext _current = new AppContext();
        private string _applicationName;
        private Guid? _applicationId;

        /// <summary>
        /// Gets the application context shared by the whole application.
        /// </summary>
        public static AppContext Current => _current;

        /// <summary>
        /// Gets or sets the application name; by default <see cref="ApplicationOptions.DefaultApplicationName"/>.
        /// </summary>
        public string ApplicationName
        {
            get => _applicationName ?? ServiceLocator.Current.GetInstance<IOptions<ApplicationOptions>>().Value.DefaultApplicationName;
            set => _applicationName = value;
        }

        /// <summary>
        /// Gets or sets the application id; by default the id of the stored application named <see cref="ApplicationName"/>,
        /// or <see cref="Guid.Empty"/> when there is none.
        /// </summary>
        public Guid ApplicationId
        {
            get
            {
                if (!_applicationId.HasValue)
                {
                    var applications = AppManager.GetApplicationDto(ApplicationName).Application;
                    _applicationId = applications.Count == 0 ? Guid.Empty : applications[0].ApplicationId;
                }
                return _applicationId.Value;
            }
            set => _applicationId = value;
        }

        /// <summary>
        /// Gets or sets whether the application runs where values cannot be encrypted by the machine, so
        /// credit card values are stored as they are given.
        /// </summary>
        public bool AzureCompatible { get; set; }

        /// <summary>
        /// Gets or sets whether catalog content is modelled by content types; true unless a host says otherwise.
        /// </summary>
        public bool HasContentModelTypes { get; set; } = true;

        /// <summary>
        /// Gets whether version synchronization is turned off, as the meta data options say.
        /// </summary>
        public bool DisableVersionSync => ServiceLocator.Current.GetInstance<MetaDataOptions>().DisableVersionSync;

        /// <summary>
        /// Gets the stored default application.
        /// </summary>
        public AppDto GetApplicationDto()
        {
            return AppManager.GetApplicationDto();
        }
    }
}
