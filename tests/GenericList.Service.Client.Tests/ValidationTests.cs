/*
 * Checks client-side guards in two places: UploadCustomFiles must throw WebClientException with a
 * specific message for bad report info, and WebListExceptionFactory must turn a server exception
 * type name into the matching client exception. The factory tests also require the message and
 * server stack trace to pass through unchanged, and an unmapped name to raise ArgumentException.
 */
using System;
using GenericList.Service.Client;
using GenericList.Service.Client.Exceptions;
using GenericList.Service.Common.Model.Input;
using Xunit;

namespace GenericList.Service.Client.Tests
{
    public class ValidationTests
    {
        // ServiceUrl is not set: a request would fail with UriFormatException, not WebClientException.
        [Theory]
        [InlineData("レポート", "K", "Report Id contains full-width characters.")]
        [InlineData("aaaaaaaaaaaaaaaaaaaaaaaaaaaaaaa", "K", "Report Id exceeds the maximum length.")]
        [InlineData("a/b", "K", "Report Id contains invalid characters.")]
        [InlineData("R", "", "Customize Key must not be null or empty.")]
        [InlineData("ｱｱｱｱｱｱｱｱｱｱｱｱｱｱｱｱｱｱｱｱｱｱｱｱｱｱｱｱｱｱ", "K", "UploadTemplatePath does not contain layout file for uploading.")]
        public void UploadCustomFilesRejectsInvalidIdsBeforeAnyRequest(string reportId, string customizeKey, string message)
        {
            // Only ReportId and CustomizeKey are set, so each row breaks one rule and the expected
            // message shows which check fired first.
            var info = new WebUserReportInfo() { ReportId = reportId, CustomizeKey = customizeKey };

            // Assert.Throws needs this exact type, so a subclass or any other exception fails the
            // row.
            var ex = Assert.Throws<WebClientException>(() => new GenericListClient().UploadCustomFiles("r", info));

            Assert.Equal(message, ex.Message);
        }

        /// <summary>
        /// Each exception class is listed under two type-name spellings, and both must map to the
        /// same class.
        /// </summary>
        [Theory]
        [InlineData("com.pelvitia.genericlist.common.exceptions.ListApplicationException", typeof(ListApplicationException))]
        [InlineData("GenericList.Common.Exceptions.ListApplicationException", typeof(ListApplicationException))]
        [InlineData("com.pelvitia.genericlist.runtime.listrante.exceptions.DataNotFoundException", typeof(DataNotFoundException))]
        [InlineData("GenericList.Runtime.Listrante.Exceptions.DataNotFoundException", typeof(DataNotFoundException))]
        [InlineData("com.pelvitia.genericlist.runtime.listrante.exceptions.MaxRecordException", typeof(MaxRecordException))]
        [InlineData("GenericList.Runtime.Listrante.Exceptions.MaxRecordException", typeof(MaxRecordException))]
        public void ExceptionFactoryGivesTheExceptionOfTheTypeName(string typeName, Type expected)
        {
            BaseWebListException ex = WebListExceptionFactory.CreateException(typeName, "message", "at Server.Run()");

            Assert.IsType(expected, ex);
            Assert.Equal("message", ex.Message);
            // The third factory argument must appear as ServerStackTrace, kept apart from Message.
            Assert.Equal("at Server.Run()", ex.ServerStackTrace);
        }

        [Fact]
        public void ExceptionFactoryRejectsAnUnknownTypeName()
        {
            // A name the factory does not map must fail with ArgumentException rather than fall
            // back to a default exception type.
            Assert.Throws<ArgumentException>(() => WebListExceptionFactory.CreateException("java.lang.NullPointerException", "m", "s"));
        }
    }
}
