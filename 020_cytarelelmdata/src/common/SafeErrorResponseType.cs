using System;

namespace cytarel.elm.data.common
{
    /// <summary>
    /// Reads an error answer without failing on missing parts.
    /// </summary>
    public class SafeErrorResponseType
    {
        public SafeErrorResponseType(ErrorResponseType error)
        {
            EndUserInformation = error?.EndUserInformation.EmptyIfNull() ?? string.Empty;
            DetailInformation = error?.DetailInformation.EmptyIfNull() ?? string.Empty;
        }

        public string EndUserInformation { get; }
        public string DetailInformation { get; }
    }
}
