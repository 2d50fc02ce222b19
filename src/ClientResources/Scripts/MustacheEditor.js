// Edits a Mustache template as plain text.
define(["dojo/_base/declare", "dijit/form/SimpleTextarea"], function (declare, SimpleTextarea) {
    return declare([SimpleTextarea], {});
});
