// Client side of the back office pages: the functions their views and the HTML their code-behind writes
// call. Conventions a view follows:
// - a list page wraps its Repeater in <div id="list">; on load the list comes through the page's ASP.NET
//   client callback (doCallBack, registered by the list base pages) as "CompletePageTo||<page>"
//   (<div id="list" data-load="PageTo"> for a page whose callback knows only PageTo);
//   rows carry <input type="checkbox" name="chk" value="key"> for the actions on the selected rows
//   (listAct sends the values of the checked boxes in the list);
// - an edit page posts its form to its own ?act=... (a plain submit with formaction); rows and links
//   that act without leaving the page use post('act=...');
// - a page that opens an edit page from a row sets var editUrl = 'x_edit.aspx?key=' (smodify);
// - a list with a cancel (CX) action carries its reasons in a select ddlCXReason.

// The page number the list shows (the pager's current page, else hfCurrPage, else 1).
function listPage() {
    var cur = document.querySelector('#list .current'), hf = document.getElementById('hfCurrPage');
    return cur ? cur.getAttribute('data-page') : (hf && hf.value ? hf.value : 1);
}

var lastListAct = '';
// Calls the list callback: "name|arg|page".
function listCall(name, arg, page) {
    lastListAct = name;
    doCallBack(name + '|' + (arg || '') + '|' + (page || listPage()));
}

// Runs a list action on the checked rows ("ids$extra").
function listAct(name, extra, confirmText) {
    var ids = [], boxes = document.querySelectorAll('#list input[type=checkbox]:checked');
    for (var i = 0; i < boxes.length; i++) { ids.push(boxes[i].value); }
    if (ids.length == 0) { alert('请先选择记录！'); return; }
    if (confirmText && !confirm(confirmText)) { return; }
    listCall(name, ids.join(',') + '$' + (extra || ''));
}

// The callback's answer: list HTML replaces the list; a message ("1|text", "0|text" or text) is shown
// and, after an action, the list is reloaded (on a timer: Mono's WebForm.js hands a finished callback's
// answer out again to a callback started from inside it).
function receiveServerResult(r) {
    var list = document.getElementById('list');
    r = r || '';
    if (list && /^\s*</.test(r)) { list.innerHTML = r; return; }
    if (/^[01]\|/.test(r)) { r = r.split('|')[1]; }
    if (r) { alert(r); }
    if (list && lastListAct != 'CompletePageTo' && lastListAct != 'PageTo') { setTimeout(loadList, 0); }
}

function loadList() { listCall(document.getElementById('list').getAttribute('data-load') || 'CompletePageTo'); }

window.addEventListener('load', function () {
    if (document.getElementById('list') && typeof doCallBack == 'function') { loadList(); }
});

// Posts the page's form to its own AJAX branch (?query plus the page's query string); "ok" or
// "ok|x" reloads the page (or calls done), anything else is shown.
function post(query, done) {
    var p = new URLSearchParams(location.search), x = new XMLHttpRequest();
    new URLSearchParams(query).forEach(function (v, k) { p.set(k, v); });
    x.open('POST', location.pathname + '?' + p.toString(), true);
    x.onload = function () {
        var r = x.responseText;
        if (r == 'ok' || r.indexOf('ok|') == 0) { if (done) { done(r); } else { location.reload(); } }
        else { alert(r); }
    };
    x.send(new FormData(document.forms[0]));
}

// Row links written by the code-behind.
function smodify(key) { location.href = editUrl + encodeURIComponent(key); }
function sdel(key) { if (confirm('确定删除吗？')) { listCall('Del', key + '$'); } }
function scx(key, bizNo) {
    var reason = document.getElementById('ddlCXReason');
    if (confirm('确定撤销 ' + (bizNo || key) + ' 吗？')) { listCall('CX', key + '$' + (reason ? reason.value : '')); }
}
function settle(orderNo) {
    var pay = document.getElementById('ddlPayTypes'), o = pay.options[pay.selectedIndex];
    if (confirm('确定结账吗？')) { listCall('Settle', orderNo + '$' + o.value + ':' + o.text); }
}
function viewerrors() { window.open(location.pathname.replace(/\.aspx$/i, 'errors.aspx')); }
// Order changes: confirm, cancel or delete a requested item.
function check(id) { if (confirm('确认该加菜申请吗？')) { post('act=check&rid=' + id); } }
function cancel(id) { if (confirm('撤销该申请吗？')) { post('act=cancel&rid=' + id); } }
function del(itemName, changeId, itemId) {
    if (confirm('删除 ' + itemName + ' 吗？')) { post('act=del&changeid=' + changeId + '&itemid=' + itemId); }
}

// Item rows (cashier and ordering pages): an element with data-type, -category, -code, -name, -unit and
// -price (a menu link, or a row picked in the item drop-down) becomes a row of <tbody id="items"> that
// carries the fields the page posts (ASP.NET joins same-named fields with commas). data-fields on the
// tbody names the editable fields shown besides txtQuantity (txtFinalPrice, txtWaiterName, txtZuofa);
// data-suffix is added to every field name (the tablet pages post hfItemCode2 and so on); data-hidden
// ("name=value,...") adds hidden fields to each new row (the row fields of an existing order).
function addItem(el) {
    var tb = document.getElementById('items'), s, d = el.dataset;
    if (!tb) { if (window.parent !== window && parent.addItem) { parent.addItem(el); } return; }
    s = tb.getAttribute('data-suffix') || '';
    var fields = (tb.getAttribute('data-fields') || '').split(','), tr = tb.insertRow(-1);
    var h = function (n, v) { return '<input type="hidden" name="' + n + s + '" value="' + (v == null ? '' : v) + '" />'; };
    var t = function (n, v) { return '<td><input name="' + n + s + '" value="' + v + '" size="6" onchange="sumItems()" /></td>'; };
    var html = '<td>' + d.name + h('hfItemType', d.type) + h('hfItemCategory', d.category) + h('hfItemCode', d.code)
        + h('hfItemName', d.name) + h('hfUnit', d.unit) + h('hfPrice', d.price) + h('hfAmount', '') + h('hfDonate', '0')
        + h('hfWaiterCode', '') + (tb.getAttribute('data-hidden') || '').replace(/([^=,]+)=([^,]*),?/g, function (m, n, v) { return h(n, v); })
        + '</td><td>' + d.unit + '</td><td>' + d.price + '</td>' + t('txtQuantity', 1);
    for (var i = 0; i < fields.length; i++) {
        if (fields[i]) { html += t(fields[i], fields[i] == 'txtFinalPrice' ? d.price : ''); }
    }
    tr.innerHTML = html + '<td><a href="#" onclick="delItem(this);return false;">删除</a></td>';
    sumItems();
}
// A row of the saved order (with data-q and hfOriginalFlag) stays, hidden, and is posted as removed.
function delItem(a) {
    var tr = a.parentNode.parentNode, f = function (n) { return tr.querySelector('[name^=' + n + ']'); };
    if (f('txtQuantity').hasAttribute('data-q') && f('hfOriginalFlag')) {
        f('hfOriginalFlag').value = '0'; f('hfRowState').value = '0'; f('hfChangedQuantity').value = '-10000'; tr.style.display = 'none';
    } else { tr.parentNode.removeChild(tr); }
    sumItems();
}

// Totals of the item rows: each hfAmount = price x quantity; hfTotalAmount (and txtTotalAmount) = the
// amount of the rows not given away; hfTotalCharges, txtChargeAmount and hfPayAmount = the same at the
// final prices. Rows of an existing order: a row whose hfRowState is 0 is left out, and hfChangedQuantity
// = quantity - the quantity ordered (data-q of txtQuantity), as "0.00" when unchanged (a new row keeps
// its own value).
function sumItems() {
    var tb = document.getElementById('items'), s = tb.getAttribute('data-suffix') || '', cost = 0, charge = 0;
    for (var i = 0; i < tb.rows.length; i++) {
        var r = tb.rows[i], f = function (n) { return r.querySelector('[name=' + n + s + ']'); };
        if (!f('hfPrice')) { continue; }
        var price = +f('hfPrice').value, q = +f('txtQuantity').value, fp = f('txtFinalPrice') ? +f('txtFinalPrice').value : price;
        f('hfAmount').value = (price * q).toFixed(2);
        if (f('hfRowState') && f('hfRowState').value == '0') { continue; }
        if (f('hfChangedQuantity') && f('txtQuantity').hasAttribute('data-q')) {
            f('hfChangedQuantity').value = (q - f('txtQuantity').getAttribute('data-q')).toFixed(2);
        }
        if (f('hfDonate').value == '0') { cost += price * q; charge += fp * q; }
    }
    setField('hfTotalAmount' + s, cost.toFixed(2)); setField('txtTotalAmount', cost.toFixed(2));
    setField('hfTotalCharges', charge.toFixed(2)); setField('txtChargeAmount', charge.toFixed(2));
    setField('hfChargeAmount', charge.toFixed(2)); setField('hfPayAmount', charge.toFixed(2));
}
function setField(name, value) { var e = document.getElementsByName(name)[0]; if (e) { e.value = value; } }
window.addEventListener('load', function () { if (document.getElementById('items')) { sumItems(); } });

// The item drop-down (SmartDropDownList): a picked item row becomes an item row of the page.
function ObvaLinSmartDropDownList_OnSelected(input, tr) {
    var c = function (i) { return (tr.cells[i].textContent || '').replace(/^\s+|\s+$/g, ''); };
    var g = function (n) { var e = tr.querySelector('[name=' + n + ']'); return e ? e.value : ''; };
    if (!document.getElementById('items') || !g('hfItemType')) {
        var cell = tr.querySelector('td[align=left]') || tr.cells[tr.cells.length - 1];
        input.value = (cell.textContent || '').replace(/^\s+|\s+$/g, '');
        return;
    }
    addItem({ dataset: { type: g('hfItemType'), category: g('hfItemCategory'), code: c(1), name: c(2), unit: c(3), price: c(4) } });
    input.value = '';
}

// Cashier pages: the paid amount is what txtChargeAmount says; received (txtSk), change (txtZl) and the
// invoice box go in the query string the page reads.
function submitCharge(btn) {
    var f = btn.form, v = function (n) { return f[n] ? f[n].value : ''; };
    setField('hfPayAmount', v('txtChargeAmount'));
    btn.formAction = '?act=add&sk=' + encodeURIComponent(v('txtSk')) + '&zl=' + encodeURIComponent(v('txtZl'))
        + '&invoicegived=' + (f.ckbInvoiceGived && f.ckbInvoiceGived.checked ? 1 : 0);
}

// Menu pages: this page with some query values changed (category, letter).
function go(query) {
    var p = new URLSearchParams(location.search);
    new URLSearchParams(query).forEach(function (v, k) { p.set(k, v); });
    location.search = p.toString();
}
function viewDetail(id) {
    var v = function (n) { var e = document.getElementsByName(n)[0]; return e ? e.value : ''; };
    location.href = '/modules/garnelor/mainbiz/food_view.aspx?itemcode=' + encodeURIComponent(id)
        + '&tableno=' + encodeURIComponent(v('hfTableNo')) + '&orderno=' + encodeURIComponent(v('hfKey'));
}

// Customer pages: their ?act=setsession step, with query values taken from form fields ({ name: field }).
function setSession(fields) {
    var f = document.forms[0], q = 'act=setsession';
    for (var k in fields) { q += '&' + k + '=' + encodeURIComponent(f[fields[k]].value); }
    location.href = location.pathname + '?' + q;
}

// A menu page opened on its own goes to its order page (data-cart), which shows the menu in a frame.
window.addEventListener('load', function () {
    var m = document.querySelector('[data-cart]');
    if (m && !(window.parent !== window && parent.addItem)) { location.replace(m.getAttribute('data-cart') + location.search); }
});

// Item edit pages: the name's pinyin initials (get_inputcode) fill an empty txtInputCode.
function fillInputCode(name) {
    var e = document.getElementsByName('txtInputCode')[0], x = new XMLHttpRequest();
    if (!e || e.value) { return; }
    x.open('GET', '../smartdropdownlist_datasrc/get_inputcode.aspx?keywords=' + encodeURIComponent(name.value), true);
    x.onload = function () { if (x.status == 200 && x.responseText != 'error') { e.value = x.responseText; } };
    x.send(null);
}

// The picture upload page (opened from an item's edit page) hands the uploaded file name back to it.
function onUploaded(fileName) {
    var w = window.opener || window.parent, e = w && w !== window ? w.document.getElementsByName('txtItemImage')[0] : null;
    if (e) { e.value = fileName; }
}

// Takeaway register: a known mobile number fills the empty customer name and address from the regular
// customer (get_regularcustomerinfo_json answers JSON, "error" or nothing).
function fillRegularCustomer(input) {
    var no = input.value.replace(/^\s+|\s+$/g, ''), x = new XMLHttpRequest();
    if (!no) { return; }
    x.open('GET', '../mainbiz/get_regularcustomerinfo_json.aspx?mobileno=' + encodeURIComponent(no), true);
    x.onload = function () {
        var c, f = function (name, v) {
            var e = document.getElementsByName(name)[0], t = document.createElement('textarea');
            t.innerHTML = v || '';
            if (e && !e.value) { e.value = t.value; }
        };
        try { c = JSON.parse(x.responseText); } catch (err) { return; }
        f('txtCustomerName', c.Customer_Name); f('txtAddress', c.Address);
    };
    x.send();
}

// Dashboard (welcome_v2): the figures of get_welcome_statdata (a JSON object of strings, or "error") go
// into the elements with id stat_<key>.
function loadWelcomeStat() {
    var x = new XMLHttpRequest();
    x.open('GET', '/modules/bridedor/welcome/get_welcome_statdata.aspx', true);
    x.onload = function () {
        var d, e;
        try { d = JSON.parse(x.responseText); } catch (err) { return; }
        for (var k in d) { e = document.getElementById('stat_' + k); if (e) { e.textContent = d[k]; } }
    };
    x.send();
}
