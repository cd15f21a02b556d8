/*
 * Checks that ParseMessage reads a full state field by field, keeps the empty defaults when the
 * document and tests are absent, and throws InvalidOperationException on malformed or foreign XML.
 */
using System;
using TestRunnerState.shared;
using Xunit;

namespace UserTestWindow.Tests
{
    public class TesterStateDataTests
    {
        [Fact]
        public void ParseMessageReadsWholeState()
        {
            // Element names must equal the property names, and list entries use their class names
            // DocumentItem and TestItem.
            TesterStateData state = TesterStateData.ParseMessage(
                "<?xml version=\"1.0\" encoding=\"utf-8\"?>" +
                "<TesterStateData>" +
                "<connectedAppName>HostApp 2024</connectedAppName>" +
                "<openedDocumentInfo>" +
                "<documentPathname>C:\\models\\part.prt</documentPathname>" +
                "<documentName>part.prt</documentName>" +
                "<documentItems>" +
                "<DocumentItem><name>units</name><value>mm</value></DocumentItem>" +
                "<DocumentItem><name>bodies</name><value>3</value></DocumentItem>" +
                "</documentItems>" +
                "</openedDocumentInfo>" +
                "<tests>" +
                "<TestItem><name>opens</name><status>SUCCESS</status></TestItem>" +
                "<TestItem><name>measures</name><status>FAIL</status></TestItem>" +
                "<TestItem><name>saves</name><status>WAIT</status></TestItem>" +
                "</tests>" +
                "<numberOfDoneTests>2</numberOfDoneTests>" +
                "</TesterStateData>");

            Assert.Equal("HostApp 2024", state.connectedAppName);
            Assert.Equal("C:\\models\\part.prt", state.openedDocumentInfo.documentPathname);
            Assert.Equal("part.prt", state.openedDocumentInfo.documentName);
            // Joining name and value checks both the items and their order.
            Assert.Equal(new[] { "units=mm", "bodies=3" },
                state.openedDocumentInfo.documentItems.ConvertAll(item => item.name + "=" + item.value));
            // Each status is read from its enum member name, so SUCCESS, FAIL and WAIT come back
            // as sent.
            Assert.Equal(new[] { "opens SUCCESS", "measures FAIL", "saves WAIT" },
                state.tests.ConvertAll(test => test.name + " " + test.status));
            // The done count is taken as sent, not counted from the tests.
            Assert.Equal(2, state.numberOfDoneTests);
        }

        [Fact]
        public void StateWithoutTestsOrDocumentGivesEmptyListsAndMalformedThrows()
        {
            // Absent elements leave the initializers in place, so both lists are empty, not null.
            TesterStateData state = TesterStateData.ParseMessage(
                "<TesterStateData><connectedAppName>HostApp</connectedAppName></TesterStateData>");

            Assert.Empty(state.tests);
            Assert.Empty(state.openedDocumentInfo.documentItems);

            // An unclosed root fails, and so does an unexpected root element.
            Assert.Throws<InvalidOperationException>(() => TesterStateData.ParseMessage("<TesterStateData><tests>"));
            Assert.Throws<InvalidOperationException>(() => TesterStateData.ParseMessage("<Other/>"));
        }
    }
}
