/*
 * Lists the files in a back-office media folder for the SVG icon picker. GetIcons finds the folder
 * by its key and returns 404 if no folder has that key. It returns an empty list when the folder
 * has no children. Otherwise it maps up to 300 children to DormeTixSvgIcon objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Mvc;
using Umbraco.Cms.Api.Common.Attributes;
using Umbraco.Cms.Api.Management.Controllers;
using Umbraco.Cms.Api.Management.Routing;
using Umbraco.Cms.Core;
using Umbraco.Cms.Core.Services;

namespace DormeTix.PropertyEditors.Controllers.ApiControllers
{
    [VersionedApiBackOfficeRoute("dormetix/property-editors/svg-icon-picker")]
    [ApiExplorerSettings(GroupName = "DormeTix")]
    public class IconPickerApiController : ManagementApiControllerBase
    {
        private readonly IMediaService _mediaService;

        public IconPickerApiController(IMediaService mediaService)
        {
            _mediaService = mediaService;
        }

        /// <summary>
        /// Because of the guid constraint, a segment that is not a GUID does not match this action.
        /// </summary>
        [HttpGet("icons/{folderId:guid}")]
        public IActionResult GetIcons(Guid folderId)
        {
            // Looks up the folder by its Guid key; the child queries below use its int Id.
            var folder = _mediaService.GetById(folderId);

            if(folder == null)
            {
                return NotFound();
            }

            var icons = new List<DormeTixSvgIcon>();

            var folderChildrenCount = _mediaService.CountChildren(folder.Id);

            if (folderChildrenCount == 0)
            {
                return Ok(icons);
            }

            // Reads page 0 with a page size of 300 and discards the total, so a folder with 350
            // children returns only the first 300.
            var relevantIcons = _mediaService.GetPagedChildren(folder.Id, 0, 300, out _).ToList();

            // Any missing media value becomes an empty string, and Size keeps the byte count as a
            // string.
            return Ok(relevantIcons.Select(icon => new DormeTixSvgIcon
            {
                Id = icon.Id,
                Key = icon.Key,
                Name = icon.Name ?? string.Empty,
                File = icon.GetValue<string>(Constants.Conventions.Media.File) ?? string.Empty,
                Extension = icon.GetValue<string>(Constants.Conventions.Media.Extension) ?? string.Empty,
                Size = icon.GetValue<string>(Constants.Conventions.Media.Bytes) ?? string.Empty
            }));
        }
    }

	public class DormeTixSvgIcon
	{
		public int Id { get; set; }
		public Guid Key { get; set; }
		public string Name { get; set; } = string.Empty;
		public string File { get; set; } = string.Empty;
        public string Extension { get; set; } = string.Empty;
        public string Size { get; set; } = string.Empty;
	}
}
