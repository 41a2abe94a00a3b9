// Stand-in for the maker's SmartDropDownList (PRINENOR.Controls, older name VA.Controls): the item
// pick list of the order and cashier pages. The page puts one on the form and hooks a TextBox to it
// with AddAttributes("onfocus", "ObvaLinSmartDropDownList_OnfocusHandler(this, dataUrl, loadOnFocus,
// searchOnInput, width, height);"). This control renders the (hidden) list box and the script: the
// box asks dataUrl?keywords=<text> for "count|<table of rows>|note" (the smartdropdownlist_datasrc
// pages), shows it under the TextBox, and a row picked with the mouse goes to the page's
// ObvaLinSmartDropDownList_OnSelected(input, row) when the page has one; otherwise the TextBox takes
// the row's left-aligned (name) cell, or its last cell.
using System.Web.UI;
using System.Web.UI.WebControls;

namespace PRINENOR.Controls
{
    public class SmartDropDownList : WebControl
    {
        private const string Script = @"
var ObvaLinSmartDropDownList = { box: null, input: null, url: '', timer: null };
function ObvaLinSmartDropDownList_OnfocusHandler(input, dataUrl, loadOnFocus, searchOnInput, width, height) {
    var s = ObvaLinSmartDropDownList;
    s.input = input; s.url = dataUrl;
    s.box = document.getElementById(s.boxId);
    if (s.box.parentNode != document.body) { document.body.appendChild(s.box); }
    var r = input.getBoundingClientRect();
    s.box.style.left = (r.left + window.pageXOffset) + 'px';
    s.box.style.top = (r.bottom + window.pageYOffset) + 'px';
    s.box.style.width = width + 'px';
    s.box.style.maxHeight = height + 'px';
    if (!input.obvaLinHooked) {
        input.obvaLinHooked = true;
        input.addEventListener('blur', function () { if (s.input == input) { s.box.style.display = 'none'; } });
        if (searchOnInput) {
            input.addEventListener('input', function () {
                clearTimeout(s.timer);
                s.timer = setTimeout(function () { ObvaLinSmartDropDownList_Load(input, dataUrl); }, 300);
            });
        }
    }
    if (loadOnFocus) { ObvaLinSmartDropDownList_Load(input, dataUrl); }
}
function ObvaLinSmartDropDownList_Load(input, dataUrl) {
    var s = ObvaLinSmartDropDownList, xhr = new XMLHttpRequest();
    xhr.open('GET', dataUrl + (dataUrl.indexOf('?') < 0 ? '?' : '&') + 'keywords=' + encodeURIComponent(input.value), true);
    xhr.onreadystatechange = function () {
        if (xhr.readyState != 4 || s.input != input || document.activeElement != input) { return; }
        var parts = xhr.status == 200 ? xhr.responseText.split('|') : [];
        if (parts.length < 3 || parseInt(parts[0], 10) <= 0) {
            s.box.innerHTML = parts.length >= 3 ? '<div>' + parts[2] + '</div>' : '';
            s.box.style.display = parts.length >= 3 && parts[2] ? 'block' : 'none';
            return;
        }
        s.box.innerHTML = parts[1] + (parts[2] ? '<div>' + parts[2] + '</div>' : '');
        s.box.style.display = 'block';
    };
    xhr.send(null);
}
function ObvaLinSmartDropDownList_DataItem_MouseOverHandler(tr) { tr.style.backgroundColor = '#cde6ff'; }
function ObvaLinSmartDropDownList_DataItem_MouseOutHandler(tr) { tr.style.backgroundColor = ''; }
function ObvaLinSmartDropDownList_DataItem_MouseDownHandler(tr) {
    var s = ObvaLinSmartDropDownList;
    if (typeof window.ObvaLinSmartDropDownList_OnSelected == 'function') {
        window.ObvaLinSmartDropDownList_OnSelected(s.input, tr);
    } else {
        var cell = tr.querySelector('td[align=left]') || tr.cells[tr.cells.length - 1];
        s.input.value = (cell.textContent || '').replace(/^\s+|\s+$/g, '');
    }
    s.box.style.display = 'none';
}";

        public SmartDropDownList() : base(HtmlTextWriterTag.Div)
        {
        }

        protected override void OnPreRender(System.EventArgs e)
        {
            base.OnPreRender(e);
            ClientScriptManager cs = this.Page.ClientScript;
            cs.RegisterClientScriptBlock(typeof(SmartDropDownList), "script", Script, true);
            cs.RegisterStartupScript(typeof(SmartDropDownList), "box",
                "ObvaLinSmartDropDownList.boxId = '" + this.ClientID + "';", true);
        }

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            base.AddAttributesToRender(writer);
            writer.AddStyleAttribute("display", "none");
            writer.AddStyleAttribute("position", "absolute");
            writer.AddStyleAttribute("z-index", "1000");
            writer.AddStyleAttribute("overflow", "auto");
            writer.AddStyleAttribute("background-color", "#fff");
            writer.AddStyleAttribute("border", "solid 1px #999");
        }
    }
}
